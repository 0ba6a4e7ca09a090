/*
 * Drives the presenter through the shell hosted in a form, with WMI queries answered from the XML
 * repository named by WMI_REPOSITORY. Each run starts with LeftButtonClicked and is awaited by
 * pumping the message loop, because detection runs on a background thread and its progress and end
 * are posted back to the UI thread. Assertions read the shell's and the check view's private
 * controls through TestEnvironment.Field. The last test builds a model of its own and sets
 * statuses directly, with no run and no UI.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

using Elroto.Tools.SystemCheck.Model;
using Elroto.Tools.SystemCheck.TextCatalog;
using Elroto.Tools.SystemCheck.UserControls;
using Elroto.Tools.SystemCheck.Views.Implementations;

namespace Elroto.Tools.SystemCheck.Tests
{
    [TestFixture]
    public class PresenterTests
    {
        private Form _form;
        private ShellCtrl _shell;
        private SCModel _model;

        [SetUp]
        public void SetUp()
        {
            // The searcher reads this variable at each query, so setting it before the run starts
            // is enough.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", Path.Combine(TestEnvironment.RepositoryRoot, "stubs/wmi-repository.xml"));
            _form = TestEnvironment.ShowShell();
            _shell = (ShellCtrl)_form.Controls[0];
            // Handlers added to this model before a click see every change the run makes.
            _model = _shell.Presenter.Model;
        }

        [TearDown]
        public void TearDown()
        {
            _form.Dispose();
            // TextCatalogProvider.Instance is shared by all tests, so a language switch in one
            // test would carry over into the next without this reset.
            TextCatalogProvider.Instance.ChangeLanguageTo(CultureInfo.GetCultureInfo("en"));
        }

        private Button Button(string name)
        {
            return TestEnvironment.Field<Button>(_shell, name);
        }

        private SystemCheckViewCtrl View
        {
            // Only valid once a run has put the check view into the main panel; any other view
            // there makes the cast throw.
            get { return (SystemCheckViewCtrl)TestEnvironment.Field<Panel>(_shell, "pnlMain").Controls[0]; }
        }

        [Test]
        public void StartChecksEveryRequirementAndShowsTheResult()
        {
            var shownStatus = new Dictionary<TSystemRequirementId, List<TStatus>>();
            // Records the status each requirement has whenever its change is reported, so the
            // first entry shows whether it went through Detecting.
            _model.ModelChangedEvent += (sender, e) =>
            {
                if (e.ModelChangeHint == TModelChangeHint.SingleSystemRequirementsChanged)
                {
                    if (!shownStatus.ContainsKey(e.ChangedSystemRequirementItemId))
                        shownStatus[e.ChangedSystemRequirementItemId] = new List<TStatus>();
                    shownStatus[e.ChangedSystemRequirementItemId].Add(_model.GetSystemRequirement(e.ChangedSystemRequirementItemId).Status);
                }
            };

            // StartDetection sets Running before it starts the thread, so the state and button
            // text can be checked at once.
            _shell.Presenter.LeftButtonClicked();

            Assert.AreEqual(TAppState.Running, _model.CurrentAppState);
            Assert.AreEqual("Cancel", Button("btnLeft").Text);
            Assert.IsFalse(Button("btnExit").Enabled);
            SystemCheckViewCtrl view = View;
            // EndDetection only arrives as a posted message, so without pumping the state never
            // reaches Done.
            TestEnvironment.PumpUntil(() => _model.CurrentAppState == TAppState.Done);

            ListView list = TestEnvironment.Field<ListView>(view, "ctrlListView");
            Assert.AreEqual(17, list.Items.Count);
            Assert.AreEqual("System requirement", list.Columns[0].Text);
            foreach (ListViewItem row in list.Items)
            {
                SystemRequirementBase sysReq = _model.GetSystemRequirement((TSystemRequirementId)row.Tag);
                Assert.AreEqual(TStatus.Detecting, shownStatus[sysReq.Id].First(), sysReq.DescriptionId);
                Assert.AreEqual((int)sysReq.Status, row.ImageIndex);
                Assert.AreNotEqual(TStatus.Detecting, sysReq.Status);
                Assert.AreEqual(sysReq.DetectedUI, row.SubItems[2].Text);
            }
            Assert.AreEqual("Microsoft Windows 10 Pro", list.Items.Cast<ListViewItem>().Single(row => (TSystemRequirementId)row.Tag == TSystemRequirementId.OS).SubItems[2].Text);

            // The last progress post is (17 + 1 - 1 + 1) * 100 / 17 for i = 16, that is 17 * 100 /
            // 17 = 100.
            Assert.AreEqual(100, TestEnvironment.Field<SmoothProgressBar>(view, "ctrlProgressBarOpt").Value);
            Assert.IsTrue(TestEnvironment.Field<Panel>(view, "pnlResult").Visible);
            // Without the target software the programming interface fails, so the check fails.
            Assert.AreEqual(TStatus.Error, _model.OverallStatus);
            StringAssert.StartsWith("Verification failed", TestEnvironment.Field<Label>(view, "lblResult").Text);
            Assert.IsFalse(_model.DetectionCanceled);
            Assert.AreEqual("Export", Button("btnLeft").Text);
            Assert.IsTrue(Button("btnExit").Enabled);

            // A language switch after the run keeps the result that is shown and the export button.
            TextCatalogProvider.Instance.ChangeLanguageTo(CultureInfo.GetCultureInfo("de"));
            // The label and button texts are read again from the catalogue after the switch, not
            // left in English.
            StringAssert.StartsWith("Pr\u00fcfung fehlgeschlagen", TestEnvironment.Field<Label>(view, "lblResult").Text);
            Assert.AreEqual("Exportieren", Button("btnLeft").Text);
        }

        [Test]
        public void CancelStopsTheRunAndLeavesTheRestUnrated()
        {
            _shell.Presenter.LeftButtonClicked();
            // This second click finds Running and switches to Cancelling; the detection loop
            // checks the state before each requirement, so it stops after the one in progress and
            // later ones keep Undefined.
            _shell.Presenter.LeftButtonClicked();

            Assert.AreEqual(TAppState.Cancelling, _model.CurrentAppState);
            Assert.IsFalse(Button("btnLeft").Enabled);
            TestEnvironment.PumpUntil(() => _model.CurrentAppState == TAppState.Done);

            Assert.IsTrue(_model.DetectionCanceled);
            Assert.IsTrue(_model.AllSystemRequirements.Any(sysReq => sysReq.Status == TStatus.Undefined));
            Assert.AreEqual("Verification cancelled.", TestEnvironment.Field<Label>(View, "lblResult").Text);
            Assert.IsTrue(Button("btnLeft").Enabled);
            Assert.AreEqual("Export", Button("btnLeft").Text);
        }

        [Test]
        public void ExportWritesTheReportAndOpensItInNotepad()
        {
            // The report is expected at this temp path; a script named notepad.exe placed first on
            // PATH copies whatever file it is given to the shown path.
            string report = Path.Combine(Path.GetTempPath(), "SystemCheck.txt");
            string shown = Path.Combine(TestEnvironment.WorkDir, "notepad-shown.txt");
            Directory.CreateDirectory(TestEnvironment.WorkDir);
            string notepad = Path.Combine(TestEnvironment.WorkDir, "notepad.exe");
            File.WriteAllText(notepad, "#!/bin/sh\ncp \"$1\" " + shown + "\n");
            Process.Start("chmod", "+x " + notepad).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", TestEnvironment.WorkDir + Path.PathSeparator + path);
            // Removes a copy left by an earlier test so the wait below only ends on this run's
            // copy.
            File.Delete(shown);
            try
            {
                _shell.Presenter.LeftButtonClicked();
                TestEnvironment.PumpUntil(() => _model.CurrentAppState == TAppState.Done);

                // A click in Done exports the report and opens it.
                _shell.Presenter.LeftButtonClicked();
                TestEnvironment.PumpUntil(() => File.Exists(shown));
            }
            finally
            {
                // Restored in finally so a failed wait doesn't leave the script on PATH for later
                // tests.
                Environment.SetEnvironmentVariable("PATH", path);
            }

            string text = File.ReadAllText(report);
            // Equal contents show that the file handed to notepad is the report that was written.
            Assert.AreEqual(text, File.ReadAllText(shown));
            StringAssert.Contains("Status  System requirement", text);
            StringAssert.Contains("Misc Information", text);
            StringAssert.Contains("Overall status:       Error", text);
            foreach (SystemRequirementBase sysReq in _model.AllSystemRequirements)
            {
                // Each requirement appears as its description, " - " and its status name, e.g.
                // "RAM text - OK".
                StringAssert.Contains(sysReq.DescriptionUI + " - " + sysReq.Status, text);
            }
        }

        [Test]
        public void RequirementsThatReadOthersAreDetectedAfterThem()
        {
            var order = new List<TSystemRequirementId>();
            _model.ModelChangedEvent += (sender, e) =>
            {
                // Only the Detecting transition is recorded, so the list holds the order in which
                // requirements were started.
                if (e.ModelChangeHint == TModelChangeHint.SingleSystemRequirementsChanged
                    && _model.GetSystemRequirement(e.ChangedSystemRequirementItemId).Status == TStatus.Detecting)
                    order.Add(e.ChangedSystemRequirementItemId);
            };

            _shell.Presenter.LeftButtonClicked();
            TestEnvironment.PumpUntil(() => _model.CurrentAppState == TAppState.Done);

            // 17 distinct ids mean every requirement was started; the checks below match the order
            // that cDetectedLast enforces.
            Assert.AreEqual(17, order.Distinct().Count());
            Assert.Less(order.IndexOf(TSystemRequirementId.ElrotoTarget), order.IndexOf(TSystemRequirementId.HIPRO));
            Assert.Less(order.IndexOf(TSystemRequirementId.WebConnection), order.IndexOf(TSystemRequirementId.DVD));
            foreach (var id in new[] { TSystemRequirementId.ElrotoTarget, TSystemRequirementId.HIPRO, TSystemRequirementId.NOAHLink, TSystemRequirementId.Bluetooth })
            {
                Assert.Less(order.IndexOf(id), order.IndexOf(TSystemRequirementId.API), id.ToString());
            }
        }

        [Test]
        public void OnlyAnErrorOfARequirementThatMustBeOkFailsTheCheck()
        {
            var model = new SCModel();
            // With all seventeen at Warning the overall status is still OK.
            model.AllSystemRequirements.ForEach(sysReq => sysReq.Status = TStatus.Warning);
            Assert.AreEqual(TStatus.OK, model.OverallStatus);

            // An error in SoundCard leaves the overall status OK, while the same error in RAM
            // turns it to Error.
            model.GetSystemRequirement(TSystemRequirementId.SoundCard).Status = TStatus.Error;
            Assert.AreEqual(TStatus.OK, model.OverallStatus);

            model.GetSystemRequirement(TSystemRequirementId.RAM).Status = TStatus.Error;
            Assert.AreEqual(TStatus.Error, model.OverallStatus);
        }
    }
}
