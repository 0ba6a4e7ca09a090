/*
 * Holds one Win32_Processor row as typed, nullable values and renders it for the detection page
 * and for export. GetWmiAttributeNames supplies the property names for the WMI query.
 * MapToSpecificEntity copies those properties out of a generic WMIEntity, and DetectionText and
 * ExportText format the result. The enum member names double as WMI property names, so renaming a
 * member changes what is queried and read.
 */
using System;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// Processor entity
    /// </summary>
    public class ProcessorEntity : TypedEntity
    {
        #region inner types
        /// <summary>
        /// WMI attributes read for the processor
        /// </summary>
        private enum TSpecificWmiAttributes
        {
            /// <summary>
            /// Each member name must match a Win32_Processor property exactly, because the same
            /// string is sent to WMI and later used to read the value back.
            /// </summary>
            Name,
            Description,
            MaxClockSpeed,
            CurrentClockSpeed,
            NumberOfCores,
        }
        #endregion

        #region public properties
        /// <summary>
        /// processor name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// processor description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// maximum clock speed in megahertz
        /// </summary>
        public UInt32? MaxClockSpeed { get; set; }

        /// <summary>
        /// current clock speed in megahertz
        /// </summary>
        public UInt32? CurrentClockSpeed { get; set; }

        /// <summary>
        /// number of physical cores
        /// </summary>
        public UInt32? NumberOfCores { get; set; }
        #endregion

        #region internal methods
        /// <summary>
        /// Get Wmi attribute names
        /// </summary>
        /// <returns>array of attribute names needed from wmi</returns>
        internal static string[] GetWmiAttributeNames()
        {
            // Returns the names in declaration order: Name, Description, MaxClockSpeed,
            // CurrentClockSpeed, NumberOfCores.
            return Enum.GetNames(typeof(TSpecificWmiAttributes));
        }

        /// <summary>
        /// Copies one WMI row into a new entity. The nullable properties keep whatever the
        /// WMIEntity getters return, which is why ProcessorSysReq checks NumberOfCores for null.
        /// </summary>
        internal static ProcessorEntity MapToSpecificEntity(WMIEntity wmiEntity)
        {
            ProcessorEntity entity = new ProcessorEntity
            {
                Name = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Name.ToString()),
                Description = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Description.ToString()),
                CurrentClockSpeed = wmiEntity.GetAttributeAsUInt32(TSpecificWmiAttributes.CurrentClockSpeed.ToString()),
                MaxClockSpeed = wmiEntity.GetAttributeAsUInt32(TSpecificWmiAttributes.MaxClockSpeed.ToString()),
                NumberOfCores = wmiEntity.GetAttributeAsUInt32(TSpecificWmiAttributes.NumberOfCores.ToString()),
            };
            return entity;
        }

        /// <summary>
        /// Represents the text for detection page
        /// </summary>
        public override string DetectionText
        {
            get
            {
                string displayText = string.Empty;

                // A null or empty name gives an empty string, never null.
                if (!string.IsNullOrEmpty(this.Name))
                {
                    displayText = this.Name;
                }

                return displayText;
            }
        }

        /// <summary>
        /// Serialized attributes
        /// </summary>
        public override string ExportText
        {
            get
            {
                NameValueListFormatter nameValueFormatter = new NameValueListFormatter();
                // Attributes are exported in a fixed order that differs from the enum: current
                // clock speed comes before maximum clock speed.
                nameValueFormatter.AddAttribute(TSpecificWmiAttributes.Name.ToString(), this.Name);
                nameValueFormatter.AddAttribute(TSpecificWmiAttributes.Description.ToString(), this.Description);
                nameValueFormatter.AddAttribute(TSpecificWmiAttributes.CurrentClockSpeed.ToString(), this.CurrentClockSpeed);
                nameValueFormatter.AddAttribute(TSpecificWmiAttributes.MaxClockSpeed.ToString(), this.MaxClockSpeed);
                nameValueFormatter.AddAttribute(TSpecificWmiAttributes.NumberOfCores.ToString(), this.NumberOfCores);

                return nameValueFormatter.GetAsPrettyText();
            }
        }
        #endregion
    }
}
