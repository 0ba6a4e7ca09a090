/*
 * Runs each WMI-based requirement against a repository XML written by TestEnvironment and asserts
 * the resulting status. Check writes the repository and then detects on a fresh model. Property
 * writes a typed element, or nothing when the value is null, so a test can model an absent
 * property. The disk, processor and adapter builders let one repository hold several instances, to
 * show which instance a check chooses. The last test points WMI_REPOSITORY at a file that doesn't
 * exist, to show how a failed query is reported.
 */
using System;
using System.IO;
using NUnit.Framework;

using Elroto.Tools.SystemCheck.Model;

namespace Elroto.Tools.SystemCheck.Tests
{
    /// <summary>
    /// The WMI-based requirements, each detected and checked from a repository of its own.
    /// </summary>
    [TestFixture]
    public class WmiRequirementTests
    {
        private static SystemRequirementBase Check(TSystemRequirementId id, string instances)
        {
            TestEnvironment.UseWmiRepository(instances);
            return TestEnvironment.DetectAndCheck(new SCModel(), id);
        }

        private static string Property(string name, string type, object value)
        {
            // A null value leaves the element out altogether, which the checks treat differently
            // from zero: a missing service pack gives Unknown.
            return value == null ? string.Empty : string.Format("<{0} type='{1}'>{2}</{0}>", name, type, value);
        }

        /// <summary>
        /// 5.1 fails. 6.0 passes with SP2 and warns with SP1. 6.1 passes with SP1 and warns with
        /// SP0. 6.2 with SP0 warns. 10.0 with SP0 passes. With SKU 11 instead of 48, a passing 6.0
        /// SP2 becomes an Error, so the check also rejects some SKU values.
        /// </summary>
        [TestCase("5.1.2600", 3, 48, TStatus.Error)]
        [TestCase("6.0.6002", 2, 48, TStatus.OK)]
        [TestCase("6.0.6001", 1, 48, TStatus.Warning)]
        [TestCase("6.0.6002", 2, 11, TStatus.Error)]
        [TestCase("6.1.7601", 1, 48, TStatus.OK)]
        [TestCase("6.1.7600", 0, 48, TStatus.Warning)]
        [TestCase("6.1.7600", null, 48, TStatus.Unknown)]
        [TestCase("6.2.9200", 0, 48, TStatus.Warning)]
        [TestCase("10.0.19045", 0, 101, TStatus.OK)]
        public void OperatingSystemBandsAndServicePacks(string version, int? servicePack, int sku, TStatus expected)
        {
            SystemRequirementBase os = Check(TSystemRequirementId.OS,
                "<Win32_OperatingSystem><Caption>Windows</Caption><Version>" + version + "</Version>" +
                Property("ServicePackMajorVersion", "uint16", servicePack) + Property("OperatingSystemSKU", "uint32", sku) +
                "</Win32_OperatingSystem>");

            Assert.AreEqual(expected, os.Status);
        }

        /// <summary>
        /// 2147483648 bytes is 2 GiB and fails; 4026531840 bytes is 3.75 GiB and passes. No Warning
        /// case is shown.
        /// </summary>
        [TestCase(2147483648UL, TStatus.Error)]
        [TestCase(4026531840UL, TStatus.OK)]
        [TestCase(null, TStatus.Unknown)]
        public void MemoryOfAtLeastThreeAndAHalfGigabytes(ulong? totalPhysicalMemory, TStatus expected)
        {
            SystemRequirementBase ram = Check(TSystemRequirementId.RAM,
                "<Win32_ComputerSystem>" + Property("TotalPhysicalMemory", "uint64", totalPhysicalMemory) + "</Win32_ComputerSystem>");

            Assert.AreEqual(expected, ram.Status);
        }

        private static string Disk(int driveType, int mediaType, double freeGigabytes)
        {
            // Each gigabyte is 2^30 bytes, and the product is truncated: 2.9 gives 3113851289
            // bytes.
            return string.Format("<Win32_LogicalDisk><DeviceID>X:</DeviceID><DriveType type='uint32'>{0}</DriveType>" +
                "<MediaType type='uint32'>{1}</MediaType><FreeSpace type='uint64'>{2}</FreeSpace></Win32_LogicalDisk>",
                driveType, mediaType, (ulong)(freeGigabytes * 1073741824));
        }

        [Test]
        public void FreeSpaceOnTheBestLocalFixedDisk()
        {
            // 2.9 GiB fails, exactly 3 warns and 10 passes. With two fixed disks, the larger free
            // space decides.
            Assert.AreEqual(TStatus.Error, Check(TSystemRequirementId.HD, Disk(3, 12, 2.9)).Status);
            Assert.AreEqual(TStatus.Warning, Check(TSystemRequirementId.HD, Disk(3, 12, 3)).Status);
            Assert.AreEqual(TStatus.OK, Check(TSystemRequirementId.HD, Disk(3, 12, 10)).Status);
            Assert.AreEqual(TStatus.OK, Check(TSystemRequirementId.HD, Disk(3, 12, 2) + Disk(3, 12, 12)).Status);
            // The DriveType 4 and MediaType 11 entries are passed over, so only the 5 GiB disk
            // counts, and it warns.
            Assert.AreEqual(TStatus.Warning, Check(TSystemRequirementId.HD, Disk(4, 12, 50) + Disk(3, 11, 50) + Disk(3, 12, 5)).Status);
        }

        private static string Processor(int cores)
        {
            return "<Win32_Processor><Name>CPU</Name><NumberOfCores type='uint32'>" + cores + "</NumberOfCores></Win32_Processor>";
        }

        [Test]
        public void TwoCoresOnTheProcessorWithTheMost()
        {
            // The processor with the most cores decides: one core warns, two pass, and no
            // processor at all fails.
            Assert.AreEqual(TStatus.Warning, Check(TSystemRequirementId.Processor, Processor(1)).Status);
            Assert.AreEqual(TStatus.OK, Check(TSystemRequirementId.Processor, Processor(1) + Processor(2)).Status);
            Assert.AreEqual(TStatus.Error, Check(TSystemRequirementId.Processor, string.Empty).Status);
        }

        private static string Adapter(int? bitsPerPixel)
        {
            return "<Win32_VideoController><Caption>GPU</Caption>" + Property("CurrentBitsPerPixel", "uint32", bitsPerPixel) + "</Win32_VideoController>";
        }

        [Test]
        public void TwentyFourBitColourDepthOnTheDeepestAdapter()
        {
            // The deepest adapter decides, and adapters without the property are skipped. If no
            // adapter reports a depth the status is Unknown, while no adapter at all is an Error.
            Assert.AreEqual(TStatus.Error, Check(TSystemRequirementId.GraphicCard, Adapter(16)).Status);
            Assert.AreEqual(TStatus.OK, Check(TSystemRequirementId.GraphicCard, Adapter(16) + Adapter(32) + Adapter(null)).Status);
            Assert.AreEqual(TStatus.Unknown, Check(TSystemRequirementId.GraphicCard, Adapter(null)).Status);
            Assert.AreEqual(TStatus.Error, Check(TSystemRequirementId.GraphicCard, string.Empty).Status);
        }

        [Test]
        public void ADvdDriveOrACdDriveWithAnInternetConnection()
        {
            const string dvd = "<Win32_CDROMDrive><Caption>Drive</Caption><MediaType>DVD Writer</MediaType></Win32_CDROMDrive>";
            const string cd = "<Win32_CDROMDrive><Caption>Drive</Caption><MediaType>CD-ROM</MediaType></Win32_CDROMDrive>";
            // Any DVD drive passes, a CD-only system warns, and no drive fails.
            Assert.AreEqual(TStatus.OK, Check(TSystemRequirementId.DVD, cd + dvd).Status);
            Assert.AreEqual(TStatus.Warning, Check(TSystemRequirementId.DVD, cd).Status);
            Assert.AreEqual(TStatus.Error, Check(TSystemRequirementId.DVD, string.Empty).Status);

            // With no drives but WebConnection already at OK in the same model, the result is
            // Warning instead of Error, so the DVD check reads that requirement's status.
            var model = new SCModel();
            model.GetSystemRequirement(TSystemRequirementId.WebConnection).Status = TStatus.OK;
            Assert.AreEqual(TStatus.Warning, TestEnvironment.DetectAndCheck(model, TSystemRequirementId.DVD).Status);
        }

        [Test]
        public void ASoundDeviceWithStatusOkAndOnlyAWarningWithout()
        {
            SystemRequirementBase sound = Check(TSystemRequirementId.SoundCard,
                "<Win32_SoundDevice><Caption>Audio</Caption><Status>Error</Status></Win32_SoundDevice>");
            // A device whose Status isn't OK only warns, and IsOk still holds, so a Warning counts
            // as acceptable.
            Assert.AreEqual(TStatus.Warning, sound.Status);
            Assert.IsTrue(sound.IsOk);

            Assert.AreEqual(TStatus.OK, Check(TSystemRequirementId.SoundCard,
                "<Win32_SoundDevice><Caption>Audio</Caption><Status>OK</Status></Win32_SoundDevice>").Status);
        }

        /// <summary>
        /// OK cases: the platform's own stack at 10.0 with a radio USB description, and the second
        /// vendor at 2.0. Warning cases: that vendor at 1.5, an unlisted vendor, an enumerator
        /// description, and the DDK product text.
        /// </summary>
        [TestCase("Microsoft Corporation", "Microsoft Windows Operating System", "10.0", "Bluetooth Radio USB Driver", TStatus.OK)]
        [TestCase("Broadcom Corporation", "Bluetooth Software", "1.5", "Bluetooth USB Driver", TStatus.Warning)]
        [TestCase("Broadcom Corporation", "Bluetooth Software", "2.0", "Bluetooth Serial Driver", TStatus.OK)]
        [TestCase("Acme", "Acme Bluetooth", "3.0", "Bluetooth USB Driver", TStatus.Warning)]
        [TestCase("Microsoft Corporation", "Microsoft Windows Operating System", "10.0", "Bluetooth Enumerator", TStatus.Warning)]
        [TestCase("Microsoft Corporation", "Windows (R) Win 7 DDK driver", "6.1", "Bluetooth USB Driver", TStatus.Warning)]
        public void BluetoothStacksOfKnownVendors(string company, string product, string version, string description, TStatus expected)
        {
            // A GUID name gives each case its own file. The same description text appears as the
            // data-file row's PurposeDescription.
            string driver = TestEnvironment.CompileDriver("bt-" + Guid.NewGuid() + ".sys", "Bob's radio", company, product, version);

            SystemRequirementBase bluetooth = Check(TSystemRequirementId.Bluetooth,
                "<Win32_SystemDriver><Name>bt</Name><PathName>" + driver + "</PathName><Description>" + description + "</Description></Win32_SystemDriver>" +
                "<Win32_CIMLogicalDeviceCIMDataFile><PurposeDescription>Bob's radio</PurposeDescription></Win32_CIMLogicalDeviceCIMDataFile>");

            Assert.AreEqual(expected, bluetooth.Status);
            if (expected == TStatus.OK)
            {
                // For the passing cases, the export text also shows the stack as active.
                StringAssert.Contains("BluetoothStackInformation.IsActive:       True", bluetooth.GetExportText());
            }
        }

        [Test]
        public void AnUnreadableRepositoryFailsTheDetectionWithTheReason()
        {
            // The path names a file that doesn't exist, so reading the repository fails.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", Path.Combine(TestEnvironment.WorkDir, "missing.xml"));

            SystemRequirementBase os = TestEnvironment.DetectAndCheck(new SCModel(), TSystemRequirementId.OS);

            // A failed query gives Error with "Detection failed" on display and a general message
            // in AdditionalInfo. The file-specific reason appears in the export text.
            Assert.AreEqual(TStatus.Error, os.Status);
            Assert.AreEqual("Detection failed", os.DetectedUI);
            StringAssert.Contains("WMI query failed.", os.AdditionalInfo);
            StringAssert.Contains("missing.xml' can't be read.", os.GetExportText());
        }
    }
}
