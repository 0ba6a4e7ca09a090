/*
 * Holds the display name, name, path and description of one system driver, read from a WMI entity.
 * It also carries optional Bluetooth stack information, which starts as null and can be set from
 * outside. When the driver path does not exist on a 64-bit OS, the path is rewritten from system32
 * to sysnative. Its detection text is only the stack's company name, while its export text lists
 * every driver field and, when present, the stack fields.
 */
using System;
using System.IO;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements {
    /// <summary>
    /// This class represents relevant attributes of the System Driver entity/class of WMI.
    /// Other attributes are deliberately not implemented.
    /// </summary>
    class SystemDriverEntity : TypedEntity {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public string PathName { get; set; }
        public string Description { get; set; }
        public BluetoothStackInformation BluetoothStackInfo { get; set; }


        /// <summary>
        /// The constructor is protected, so code outside this class and its subclasses obtains
        /// instances through MapToSystemDriverItem.
        /// </summary>
        protected SystemDriverEntity() {
            BluetoothStackInfo = null;
        }

        public static SystemDriverEntity MapToSystemDriverItem(WMIEntity wmiEntity) {
            SystemDriverEntity sde = new SystemDriverEntity {
                DisplayName = wmiEntity.GetAttributeAsString(TSystemDriverAttributes.DisplayName.ToString()),
                Name = wmiEntity.GetAttributeAsString(TSystemDriverAttributes.Name.ToString()),
                PathName = wmiEntity.GetAttributeAsString(TSystemDriverAttributes.PathName.ToString()),
                Description = wmiEntity.GetAttributeAsString(TSystemDriverAttributes.Description.ToString())
            };

            // The path is rewritten only when it is non-empty, does not exist as given, and the OS
            // is detected as 64-bit; an existing path is left untouched.
            if (!string.IsNullOrEmpty(sde.PathName) && !File.Exists(sde.PathName) && Is64BitOS) {
                sde.PathName = MapTo64BitOS(sde.PathName);
            }

            return sde;
        }

        static private bool Is64BitOS {
            get {
                // PROCESSOR_ARCHITEW6432 variable is available on any 64 bit os
                return Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432") != null;
            }
        }

        static private string MapTo64BitOS(string pathName) {
            string path64b = null;
            var systemRoot = Environment.GetEnvironmentVariable("SystemRoot");
            if (!string.IsNullOrEmpty(systemRoot)) {
                // replace everywhere system32 with sysnative
                path64b = pathName.ToLowerInvariant().Replace(Path.Combine(systemRoot, "\\system32\\").ToLowerInvariant(), Path.Combine(systemRoot, "\\sysnative\\").ToLowerInvariant());
            }

            return path64b;
        }

        /// <summary>
        /// Returns the company name of the bluetooth stack if existing.
        /// Else an empty string.
        /// </summary>
        public override string DetectionText {
            get {
                string ret = string.Empty;
                // Without stack information, the detection text is empty.
                if (BluetoothStackInfo != null) {
                    ret = BluetoothStackInfo.CompanyName;
                }

                return ret;
            }
        }

        public override string ExportText {
            get {
                NameValueListFormatter nvl = new NameValueListFormatter();
                nvl.AddAttribute("SystemDriverEntity.DisplayName", DisplayName);
                nvl.AddAttribute("SystemDriverEntity.Name", Name);
                nvl.AddAttribute("SystemDriverEntity.PathName", PathName);
                nvl.AddAttribute("SystemDriverEntity.Description", Description);
                // The property is read once, so the null check and the reads that follow see the
                // same object.
                BluetoothStackInformation bsi = BluetoothStackInfo;
                if (bsi != null) {
                    nvl.AddAttribute("BluetoothStackInformation." + TBluetoothStackAttributes.CompanyName, bsi.CompanyName);
                    nvl.AddAttribute("BluetoothStackInformation." + TBluetoothStackAttributes.ProductName, bsi.ProductName);
                    nvl.AddAttribute("BluetoothStackInformation." + TBluetoothStackAttributes.ProductVersion, bsi.ProductVersion);
                    nvl.AddAttribute("BluetoothStackInformation.FileVersion", bsi.FileVersion);
                    nvl.AddAttribute("BluetoothStackInformation." + TBluetoothStackAttributes.IsActive, bsi.IsActive);
                }
                else {
                    // Missing stack information appears as a single row whose value is "<NULL>";
                    // null driver fields appear as "empty".
                    nvl.AddAttribute("BluetoothStackInformation");
                }

                return nvl.GetAsPrettyText();
            }
        }
    }
}
