/*
 * Exercises the registry-driven requirement checks. Each test writes keys and values under the
 * local machine, classes root and current user hives, runs one requirement's detection and asserts
 * its status and displayed text. TearDown deletes every tree the tests create and clears
 * NOAH_SERVER_VERSION, so each test starts from the same empty state whatever the run order. Some
 * tests also use TestEnvironment to write a WMI repository file or to compile executables whose
 * version resources the checks read. CheckInterfaces runs several requirements in one shared
 * model, because later checks there read the results of earlier ones.
 */
using System;
using System.IO;
using Microsoft.Win32;
using NUnit.Framework;

using Elroto.Tools.SystemCheck.Model;

namespace Elroto.Tools.SystemCheck.Tests
{
    /// <summary>
    /// The registry-based requirements, with keys written to Mono's registry and removed again.
    /// </summary>
    [TestFixture]
    public class RegistryRequirementTests
    {
        private const string cNdp = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";
        private const string cTargetInstall = @"SOFTWARE\Elroto\Elroto Target\Install";
        private const string cNoah4 = @"SOFTWARE\HIMSA\Installationinfo\Noah\v4";
        /// <summary>
        /// One CLSID links the ProgID's CLSID value to the CLSID key that holds LocalServer32, and
        /// TearDown removes that key by the same value.
        /// </summary>
        private const string cNoahLinkClsid = "{5A1E7C2B-0D43-4F8E-9B6A-3C2D1E0F9A87}";
        private const string cHtmlProgId = "SystemCheckTests.html";

        [TearDown]
        public void TearDown()
        {
            // With false as the second argument, a delete does nothing when a test never created
            // that tree. Deleting the top Elroto and HIMSA trees, rather than the leaf keys, also
            // removes the intermediate keys that CreateSubKey made along the path.
            Registry.LocalMachine.DeleteSubKeyTree(cNdp, false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Elroto", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\HIMSA", false);
            Registry.ClassesRoot.DeleteSubKeyTree("NOAHlinkdrv.NOAHlink", false);
            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + cNoahLinkClsid, false);
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Classes\.html", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Classes\" + cHtmlProgId, false);
            // Passing null removes the variable from the process, so the next NOAH check starts
            // without it.
            Environment.SetEnvironmentVariable("NOAH_SERVER_VERSION", null);
        }

        /// <summary>
        /// Each call builds a new SCModel, so no earlier check's result leaks into this one. Use
        /// CheckInterfaces when requirements must share a model.
        /// </summary>
        private static SystemRequirementBase Check(TSystemRequirementId id)
        {
            return TestEnvironment.DetectAndCheck(new SCModel(), id);
        }

        [Test]
        public void DotNetFromTheReleaseKeyOrTheVersionKeys()
        {
            // With only the v4 Full/Client and v3.5 Install/SP values, the test expects "4.0" and
            // a Warning.
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cNdp + @"\v4\Full", "Install", 1);
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cNdp + @"\v4\Client", "Install", 1);
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cNdp + @"\v3.5", "Install", 1);
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cNdp + @"\v3.5", "SP", 1);
            SystemRequirementBase dotNet = Check(TSystemRequirementId.DotNet);
            Assert.AreEqual(TStatus.Warning, dotNet.Status);
            Assert.AreEqual("4.0", dotNet.DetectedUI);

            // Adding Release changes the display: the test expects 378675 to show "4.5.1" and
            // still warn, and 379893 to show "4.5.2" with OK. The OK threshold therefore lies
            // above the first value and at or below the second.
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cNdp + @"\v4\Full", "Release", 378675);
            dotNet = Check(TSystemRequirementId.DotNet);
            Assert.AreEqual(TStatus.Warning, dotNet.Status);
            Assert.AreEqual("4.5.1", dotNet.DetectedUI);

            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cNdp + @"\v4\Full", "Release", 379893);
            dotNet = Check(TSystemRequirementId.DotNet);
            Assert.AreEqual(TStatus.OK, dotNet.Status);
            Assert.AreEqual("4.5.2", dotNet.DetectedUI);
        }

        private static string InstallTarget(string appVersion, string appBuildNumber)
        {
            // A GUID-named directory per call keeps the two installs in one test from overwriting
            // each other's appVersion.xml.
            string installDir = Path.Combine(TestEnvironment.WorkDir, "target-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(installDir, "Config"));
            // The test expects the check to join the two attributes with a dot, so "4.2" and "15"
            // display as "4.2.15".
            File.WriteAllText(Path.Combine(installDir, "Config/appVersion.xml"), string.Format(
                "<configuration><appSettings appVersion='{0}' appBuildNumber='{1}' /></configuration>", appVersion, appBuildNumber));
            return installDir;
        }

        /// <summary>
        /// Detects the programming interfaces in the order the presenter runs them.
        /// </summary>
        private static SCModel CheckInterfaces(TStatus target, TStatus hipro, TStatus api)
        {
            // A single model for all five checks lets HIPRO and API see the target-software
            // result. NOAHLink and Bluetooth are run only so that API can see theirs; their
            // statuses are not asserted here.
            var model = new SCModel();
            Assert.AreEqual(target, TestEnvironment.DetectAndCheck(model, TSystemRequirementId.ElrotoTarget).Status, "target software");
            Assert.AreEqual(hipro, TestEnvironment.DetectAndCheck(model, TSystemRequirementId.HIPRO).Status, "HIPRO");
            TestEnvironment.DetectAndCheck(model, TSystemRequirementId.NOAHLink);
            TestEnvironment.DetectAndCheck(model, TSystemRequirementId.Bluetooth);
            Assert.AreEqual(api, TestEnvironment.DetectAndCheck(model, TSystemRequirementId.API).Status, "API");
            return model;
        }

        [Test]
        public void TargetSoftwarePreparesHiproAndTheProgrammingInterface()
        {
            // An empty repository has no WMI instances. With no target software registered, the
            // expected statuses are Warning, Warning and Error.
            TestEnvironment.UseWmiRepository(string.Empty);
            CheckInterfaces(TStatus.Warning, TStatus.Warning, TStatus.Error);

            // An install of 0.9 build 3 under LastUsedInstallDir still leaves the target at
            // Warning.
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cTargetInstall, "LastUsedInstallDir", InstallTarget("0.9", "3"));
            CheckInterfaces(TStatus.Warning, TStatus.Warning, TStatus.Error);

            // Once 4.2 build 15 is added under LastUsedInstallDirCust, all three pass and the 4.2
            // install is the one reported, even though the older value is still present.
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cTargetInstall, "LastUsedInstallDirCust", InstallTarget("4.2", "15"));
            SCModel model = CheckInterfaces(TStatus.OK, TStatus.OK, TStatus.OK);
            Assert.AreEqual("4.2.15", model.GetSystemRequirement(TSystemRequirementId.ElrotoTarget).DetectedUI);

            // A directory without Config/appVersion.xml makes detection fail, and the display
            // shows "Detection failed" instead of a version.
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cTargetInstall, "LastUsedInstallDirCust", TestEnvironment.WorkDir + "/none");
            Assert.AreEqual("Detection failed", Check(TSystemRequirementId.ElrotoTarget).DetectedUI);
        }

        /// <summary>
        /// Builds an executable with the given file version and registers it as the COM local
        /// server for the ProgID, with the path quoted. Calling it again overwrites the same keys
        /// with the new file.
        /// </summary>
        private void RegisterNoahLink(string fileVersion)
        {
            string server = TestEnvironment.CompileDriver("noahlink-" + fileVersion + ".exe", "NOAHlink", "HIMSA", "NOAHlink driver", fileVersion);
            TestEnvironment.SetRegistryValue(Registry.ClassesRoot, @"NOAHlinkdrv.NOAHlink\CLSID", string.Empty, cNoahLinkClsid);
            TestEnvironment.SetRegistryValue(Registry.ClassesRoot, @"CLSID\" + cNoahLinkClsid + @"\LocalServer32", string.Empty, "\"" + server + "\"");
        }

        [Test]
        public void NoahLinkDriverOfAtLeast1_56_5AndTheInterfaceItGivesWithBluetooth()
        {
            RegisterNoahLink("1.56.4.0");
            Assert.AreEqual(TStatus.Warning, Check(TSystemRequirementId.NOAHLink).Status);

            RegisterNoahLink("1.56.5.0");
            SystemRequirementBase noahLink = Check(TSystemRequirementId.NOAHLink);
            Assert.AreEqual(TStatus.OK, noahLink.Status);
            Assert.AreEqual("NOAHlink driver (1.56)", noahLink.DetectedUI);

            // Even with the driver at OK, an empty repository leaves API at Error. Adding a
            // Bluetooth system driver whose file has a version resource turns API to OK. Target
            // and HIPRO still warn, because no target software is registered.
            TestEnvironment.UseWmiRepository(string.Empty);
            CheckInterfaces(TStatus.Warning, TStatus.Warning, TStatus.Error);

            string stack = TestEnvironment.CompileDriver("bthusb.sys", "Bluetooth Radio", "Microsoft Corporation", "Windows", "10.0");
            TestEnvironment.UseWmiRepository("<Win32_SystemDriver><PathName>" + stack + "</PathName><Description>Bluetooth USB</Description></Win32_SystemDriver>");
            CheckInterfaces(TStatus.Warning, TStatus.Warning, TStatus.OK);
        }

        [Test]
        public void NoahFromTheVersion4EntriesOrTheComVersionObject()
        {
            Environment.SetEnvironmentVariable("NOAH_SERVER_VERSION", "3.7.0.0");
            SystemRequirementBase noah = Check(TSystemRequirementId.NOAH);
            Assert.AreEqual(TStatus.OK, noah.Status);
            Assert.AreEqual("3.7", noah.DetectedUI);

            Environment.SetEnvironmentVariable("NOAH_SERVER_VERSION", "3.6.0.0");
            Assert.AreEqual(TStatus.Error, Check(TSystemRequirementId.NOAH).Status);

            // With the variable cleared and no v4 keys, detection ends in a COMException. The
            // check reports it as a Warning and keeps the exception in the export text.
            Environment.SetEnvironmentVariable("NOAH_SERVER_VERSION", null);
            noah = Check(TSystemRequirementId.NOAH);
            Assert.AreEqual(TStatus.Warning, noah.Status);
            StringAssert.Contains("COMException", noah.GetExportText());

            // Installed = 1 with Version "4.4.2" under the v4 key is enough for OK, and the
            // display is trimmed to "4.4".
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cNoah4, "Installed", 1);
            TestEnvironment.SetRegistryValue(Registry.LocalMachine, cNoah4, "Version", "4.4.2");
            noah = Check(TSystemRequirementId.NOAH);
            Assert.AreEqual(TStatus.OK, noah.Status);
            Assert.AreEqual("4.4", noah.DetectedUI);
        }

        [Test]
        public void TheWebBrowserRegisteredForHtmlFiles()
        {
            // With no .html association under the current user, the check warns.
            Assert.AreEqual(TStatus.Warning, Check(TSystemRequirementId.WebBrowser).Status);

            string browser = TestEnvironment.CompileDriver("browser.exe", "Browser", "Acme", "Acme Browser", "91.0.2.0");
            // The .html default value names a ProgID whose shell\open\command holds the quoted
            // executable followed by arguments. The check has to take the quoted path out of that
            // command line to read the file's version resource. The display is the product text
            // with major.minor.
            TestEnvironment.SetRegistryValue(Registry.CurrentUser, @"SOFTWARE\Classes\.html", string.Empty, cHtmlProgId);
            TestEnvironment.SetRegistryValue(Registry.CurrentUser, @"SOFTWARE\Classes\" + cHtmlProgId + @"\shell\open\command", string.Empty, "\"" + browser + "\" -nohome \"%1\"");
            SystemRequirementBase webBrowser = Check(TSystemRequirementId.WebBrowser);

            Assert.AreEqual(TStatus.OK, webBrowser.Status);
            Assert.AreEqual("Acme Browser (91.0)", webBrowser.DetectedUI);
        }
    }
}
