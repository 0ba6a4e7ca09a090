using System;
using System.Reflection;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// Operating system specific characteristics.
    /// </summary>
    public class OSEntity: TypedEntity
    {
        #region inner types
        /// <summary>
        /// All possible product specifc suites and editions,
        /// outdated product suites (blade servers, small business servers and storage servers)
        /// are not considered.
        /// </summary>
        internal enum TOperatingSystemSKU : int
        {
            /// <summary>
            /// Values are the numeric SKU codes reported by WMI; any other defined code is mapped
            /// to Other in MapToSpecificEntity.
            /// </summary>
            Other = 0x00000000,
            Starter_Edition = 0x0000000B,
            Starter_N_Edition = 0x0000002F,
            Starter_E_Edition = 0x00000042,
        }

        /// <summary>
        /// WMI attributes read for the operating system
        /// </summary>
        private enum TSpecificWmiAttributes
        {
            /// <summary>
            /// Member names double as WMI property names and export labels, so renaming one changes
            /// the query and the exported text.
            /// </summary>
            Caption,
            Version,
            CSDVersion,
            ServicePackMajorVersion,
            OperatingSystemSKU,
            OSArchitecture,
        }
        #endregion

        #region Fields

        /// <summary>
        /// Version of the operating system
        /// </summary>
        private Version _version;

        /// <summary>
        /// Major version of the currently installed service pack
        /// on the operating system.
        /// </summary>
        private int? _servicePackMajorVersion;

        /// <summary>
        /// SKU edition of the operating system.
        /// </summary>
        private TOperatingSystemSKU? _operatingSystemSKU;

        #endregion

        #region Public Properties

        /// <summary>
        /// Label for a product.
        /// </summary>
        internal string Caption 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Version of the operating system
        /// </summary>
        internal Version Version
        {
            get { return this._version; }
            set { this._version = value; }
        }

        /// <summary>
        /// Represents the operating system architecture, 32 or 64bit architecture.
        /// </summary>
        internal string OSArchitecture
        {
             get;
             set;
        }

        /// <summary>
        /// Service pack or release version
        /// </summary>
        internal string CSDVersion
        {
            get; set;
        }

        /// <summary>
        /// Major version of the currently installed service pack
        /// on the operating system.
        /// </summary>
        internal int? ServicePackMajorVersion
        {
            get { return this._servicePackMajorVersion; }
            set { this._servicePackMajorVersion = value; }
        }

        /// <summary>
        /// SKU edition of the operating system.
        /// </summary>
        internal TOperatingSystemSKU? OperatingSystemSKU
        {
            get { return this._operatingSystemSKU; }
            set { this._operatingSystemSKU = value; }
        }
        
        #endregion

        #region Public Methods
        /// <summary>
        /// Checks if the edition is one of the starter editions
        /// </summary>
        /// <returns>true, if the edition is a starter edition</returns>
        internal bool IsStarterEdition()
        {
            // A null SKU, meaning WMI did not report it, is treated as not a starter edition.
            if (this.OperatingSystemSKU != null)
            {
                if (this.OperatingSystemSKU == TOperatingSystemSKU.Starter_Edition
                   || this.OperatingSystemSKU == TOperatingSystemSKU.Starter_N_Edition
                   || this.OperatingSystemSKU == TOperatingSystemSKU.Starter_E_Edition)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Get wmi attribute names
        /// </summary>
        /// <returns>array of attributes names needed from wmi</returns>
        internal static string[] GetWmiAttributeNames()
        {
            // The order of the returned names follows the enum declaration order.
            return Enum.GetNames(typeof(TSpecificWmiAttributes));
        }

        /// <summary>
        /// Map generic wmi entity to specific entity
        /// </summary>
        /// <param name="wmiEntity">generic wmi entity</param>
        /// <returns>specific entity</returns>
        internal static OSEntity MapToSpecificEntity(WMIEntity wmiEntity)
        {
            OSEntity entity = new OSEntity
            {
                Caption = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Caption.ToString()),
                // MSDN:(http://msdn.microsoft.com/en-us/library/windows/desktop/aa394239(v=vs.85).aspx)
                // A string value indicating the operating system version. The format of this value is as follows:
                // .....,majorVersion,.minorVersion,buildNumber
                // For example, on Windows Vista, this value is listed as 6.0.6001
                Version = VersionHelper.GetVersionFromString(wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Version.ToString())),
                CSDVersion = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.CSDVersion.ToString()),
                // ServicePackMajorVersion is marked as UINT8 in WMI but it really is UINT16
                ServicePackMajorVersion = wmiEntity.GetAttributeAsUInt16(TSpecificWmiAttributes.ServicePackMajorVersion.ToString()),
                OSArchitecture = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.OSArchitecture.ToString())
            };

            // The SKU is read separately because it needs a range check before it can become the
            // enum.
            uint? operatingSystemSKU = wmiEntity.GetAttributeAsUInt32(TSpecificWmiAttributes.OperatingSystemSKU.ToString());
            if (operatingSystemSKU != null)
            {
                // The cast to int is needed because Enum.IsDefined requires the enum's underlying
                // type; undefined codes become Other so only the listed starter codes are kept
                // distinctly.
                if (Enum.IsDefined(typeof(TOperatingSystemSKU), (int) operatingSystemSKU))
                {
                    entity.OperatingSystemSKU = (TOperatingSystemSKU) operatingSystemSKU;
                }
                else
                {
                    // OperatingSystemSKU stays null only when WMI gave no value, so null and Other
                    // mean different things.
                    entity.OperatingSystemSKU = TOperatingSystemSKU.Other;
                }
            }
           
            return entity;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Represents the text for detection page
        /// </summary>
        public override string DetectionText
        {
            get
            {
                string displayText = string.Empty;
                // Example: Caption set and CSDVersion set gives "Caption, CSDVersion"; only one of
                // them gives that one alone; neither gives an empty string.
                if (!string.IsNullOrEmpty(this.Caption))
                {
                    displayText = this.Caption;
                }
                // An empty CSDVersion is not null, so with a caption it still appends ", "
                // followed by nothing.
                if (this.CSDVersion != null)
                {
                    if (!string.IsNullOrEmpty(this.Caption))
                    {
                        displayText = displayText + ", " + this.CSDVersion;
                    }
                    else
                    {
                        displayText = this.CSDVersion;
                    }
                }

                return displayText;
            }
        }

        public override string ExportText
        {
            get
            {
                NameValueListFormatter nameValueFormatter = new NameValueListFormatter();
                
                // Labels are the WMI attribute names so exported text matches the queried
                // properties.
                nameValueFormatter.AddAttribute(
                    TSpecificWmiAttributes.Caption.ToString(), 
                    this.Caption);
                
                nameValueFormatter.AddAttribute(
                    TSpecificWmiAttributes.Version.ToString(), 
                    this.Version);

                nameValueFormatter.AddAttribute(
                    TSpecificWmiAttributes.OSArchitecture.ToString(),
                    this.OSArchitecture);

                nameValueFormatter.AddAttribute(
                    TSpecificWmiAttributes.CSDVersion.ToString(), 
                    this.CSDVersion);
                
                nameValueFormatter.AddAttribute(
                    TSpecificWmiAttributes.ServicePackMajorVersion.ToString(), 
                    this.ServicePackMajorVersion);

                nameValueFormatter.AddAttribute(
                    TSpecificWmiAttributes.OperatingSystemSKU.ToString(), 
                    this.OperatingSystemSKU);

                return nameValueFormatter.GetAsPrettyText();
            }
        }
        #endregion
    }
}
