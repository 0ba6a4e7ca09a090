/*
 * Drives the real shell control in a shown form and reaches its private child controls by
 * reflection. The first two tests check that the language picker relabels the intro and the footer
 * together, and that the starting language follows the thread's UI culture. SetUp saves the
 * thread's UI culture; TearDown restores it and switches the shared TextCatalogProvider singleton
 * back to English, because both persist across tests. The last test loads the embedded text
 * catalogue XML and asserts that every id asked for by statuses, column headers, requirement
 * descriptions, recommendations and fixed labels exists in both en and de.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using NUnit.Framework;

using Elroto.Tools.SystemCheck.Model;
using Elroto.Tools.SystemCheck.Properties;
using Elroto.Tools.SystemCheck.TextCatalog;
using Elroto.Tools.SystemCheck.Views.Implementations;

namespace Elroto.Tools.SystemCheck.Tests
{
    [TestFixture]
    public class ShellAndViewsTests
    {
        private CultureInfo _uiCulture;

        [SetUp]
        public void SetUp()
        {
            _uiCulture = Thread.CurrentThread.CurrentUICulture;
        }

        [TearDown]
        public void TearDown()
        {
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
            TextCatalogProvider.Instance.ChangeLanguageTo(CultureInfo.GetCultureInfo("en"));
        }

        [Test]
        public void ChoosingGermanRelabelsTheIntroAndTheFooterAtOnce()
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            using (Form form = TestEnvironment.ShowShell())
            {
                // The shell is the form's only control, and the intro view is the first control of
                // the shell's private main panel. These casts depend on that layout.
                var shell = (ShellCtrl)form.Controls[0];
                var intro = (IntroViewCtrl)TestEnvironment.Field<Panel>(shell, "pnlMain").Controls[0];
                var picker = TestEnvironment.Field<ComboBox>(intro, "cbLanguageSelector");
                var label = TestEnvironment.Field<Label>(intro, "lblLanguage");
                var licence = TestEnvironment.Field<TextBox>(intro, "txtEULA");
                var btnLeft = TestEnvironment.Field<Button>(shell, "btnLeft");
                var btnExit = TestEnvironment.Field<Button>(shell, "btnExit");

                // Only English and German are offered, each shown as its English name followed by
                // its native name in parentheses.
                CollectionAssert.AreEqual(new[] { "English (English)", "German (Deutsch)" },
                    picker.Items.Cast<CultureInfoEx>().Select(culture => culture.DisplayName).ToArray());
                Assert.AreEqual("Language", label.Text);
                StringAssert.StartsWith("Licence", licence.Text);
                Assert.IsTrue(btnLeft.Visible);

                // Setting SelectedIndex raises the selection change synchronously, so the German
                // texts can be asserted straight away. The footer buttons change too, which shows
                // the switch reaches the shell and not only the intro.
                picker.SelectedIndex = 1;

                Assert.AreEqual("Sprache", label.Text);
                StringAssert.StartsWith("Lizenz", licence.Text);
                Assert.AreEqual("Starten", btnLeft.Text);
                Assert.AreEqual("Beenden", btnExit.Text);
            }
        }

        [Test]
        public void TheIntroOpensInTheLanguageOfTheSystemAndFallsBackToEnglish()
        {
            // A de-DE UI culture selects the neutral German entry when the intro opens.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
            using (Form form = TestEnvironment.ShowShell())
            {
                var intro = (IntroViewCtrl)TestEnvironment.Field<Panel>(form.Controls[0], "pnlMain").Controls[0];
                Assert.AreEqual("German (Deutsch)", ((CultureInfoEx)TestEnvironment.Field<ComboBox>(intro, "cbLanguageSelector").SelectedItem).DisplayName);
                Assert.AreEqual("Sprache", TestEnvironment.Field<Label>(intro, "lblLanguage").Text);
            }

            // fr-FR is not among the offered languages, so ChangeLanguageToOSLang falls back to
            // "en".
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("fr-FR");
            TextCatalogProvider.Instance.ChangeLanguageToOSLang();
            Assert.AreEqual("en", TextCatalogProvider.Instance.SelectedCultureInfo.Name);
        }

        [Test]
        public void TheCatalogueHoldsEveryIdTheCodeAsksForInBothLanguages()
        {
            var ids = new List<string>
            {
                "btnStart", "btnCancel", "btnExport", "btnExit", "lblLanguage", "txtEULA", "txtUnsupportedOS",
                "txtMissingCodeAccessPermissions", "lblTitle", "lblOverallProgress", "lblResult.OK",
                "lblResult.Error", "lblResult.Cancelled", "ctrlListView.Status", "Detection.failed",
                "Detection.notAvailable", "export.hostName", "export.user", "export.date", "export.time",
                "export.version", "export.dotnetver", "export.overallStatus", "export.error", "export.title",
                "OSSysReq.spUpdateRequired", "HDSysReq.free", "APISysReq.prepared", "APISysReq.notPrepared",
                "HIPROSysReq.prepared", "HIPROSysReq.notPrepared", "InetConnectionSysReq.connected",
                "InetConnectionSysReq.notConnected"
            };
            // Column-header and status ids are built from enum names plus a prefix, so any new
            // enum member needs catalogue entries in both languages or this test fails.
            ids.AddRange(Enum.GetNames(typeof(TColumnHeader)).Select(column => "ctrlListView." + column));
            ids.AddRange(Enum.GetNames(typeof(TStatus)).Select(status => "TStatus." + status));
            // A fresh model supplies every requirement's description and recommendation ids.
            foreach (SystemRequirementBase sysReq in new SCModel().AllSystemRequirements)
            {
                ids.Add(sysReq.DescriptionId);
                ids.Add(sysReq.RecommendedId);
            }

            var catalogue = new XmlDocument();
            catalogue.LoadXml(Resources.TextCatalog);
            foreach (string language in new[] { "en", "de" })
            {
                foreach (string id in ids)
                {
                    // The failure message names the language and the id, so it points straight at
                    // the missing entry.
                    Assert.IsNotNull(catalogue.SelectSingleNode(string.Format("//Catalog/Language[@name='{0}']/TextItem[@id='{1}']", language, id)),
                        language + ": " + id);
                }
            }
        }
    }
}
