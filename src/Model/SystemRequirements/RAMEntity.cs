/*
 * Wraps the TotalPhysicalMemory value of a Win32_ComputerSystem row and formats it as a readable
 * size. Its binary unit constants are also used by RAMSysReq to express the memory threshold. As
 * in the other entities, the enum member names are the WMI property names, and MapToSpecificEntity
 * reads them back by the same strings.
 */
using System;
using System.Globalization;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// RAM entity
    /// </summary>
    public class RAMEntity: TypedEntity 
    {
        #region Fields
        /// <summary>
        /// Binary units: 1 KB is 1024 bytes, 1 MB is 1,048,576 and 1 GB is 1,073,741,824. They are
        /// doubles, so divisions by them keep fractions.
        /// </summary>
        public const double KILO_BYTE = 1024.0;
        public const double MEGA_BYTE = KILO_BYTE * KILO_BYTE;
        public const double GIGA_BYTE = KILO_BYTE * KILO_BYTE * KILO_BYTE;
        #endregion

        #region Inner types
        /// <summary>
        /// WMI attributes read for the memory
        /// </summary>
        private enum TSpecificWmiAttributes
        {
            TotalPhysicalMemory,
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Memory in bytes; stays null when the WMI getter supplies no value.
        /// </summary>
        public UInt64? TotalPhysicalMemory { get; set; }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Get Wmi attribute names
        /// </summary>
        /// <returns>array of attribute names needed from wmi</returns>
        internal static string[] GetWmiAttributeNames()
        {
            return Enum.GetNames(typeof(TSpecificWmiAttributes));
        }

        internal static RAMEntity MapToSpecificEntity(WMIEntity wmiEntity)
        {
            RAMEntity entity = new RAMEntity
            {
                TotalPhysicalMemory = wmiEntity.GetAttributeAsUInt64(TSpecificWmiAttributes.TotalPhysicalMemory.ToString()),
            };
            return entity;
        }

        #region Public Properties
        /// <summary>
        /// Represents the text for detection page
        /// </summary>
        public override string DetectionText
        {
            get
            {
                string displayText = string.Empty;
                if (this.TotalPhysicalMemory != null)
                {
                    // The cast unwraps the value the null check above has just guarded.
                    displayText = RAMEntity.FormatPrettyMemString((UInt64)TotalPhysicalMemory);
                }

                return displayText;
            }
        }

        public override string ExportText
        {
            get
            {
                NameValueListFormatter nameValueFormatter = new NameValueListFormatter();
                nameValueFormatter.AddAttribute(TSpecificWmiAttributes.TotalPhysicalMemory.ToString(), this.TotalPhysicalMemory);
                return nameValueFormatter.GetAsPrettyText();
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Format in a human readable way
        /// </summary>
        /// <param name="totalPhysicalMemory">memory in bytes</param>
        /// <returns>string</returns>
        private static string FormatPrettyMemString(UInt64 totalPhysicalMemory)
        {
            string prettyString = string.Empty;

            // Picks the largest unit that keeps the value at or above 1. For example,
            // 8,589,934,592 bytes is at least GIGA_BYTE, divides to 8 and prints "8.00 GB". 512
            // bytes is below MEGA_BYTE and prints "0.50 KB".
            if (totalPhysicalMemory < RAMEntity.MEGA_BYTE)
            {
                double kilo_memory = totalPhysicalMemory / RAMEntity.KILO_BYTE;
                // F2 gives two decimals, with the decimal separator of the current culture.
                prettyString = kilo_memory.ToString("F2", CultureInfo.CurrentCulture) + " KB";
            }
            else if (totalPhysicalMemory < RAMEntity.GIGA_BYTE)
            {
                double mega_memory = totalPhysicalMemory / RAMEntity.MEGA_BYTE;
                prettyString = mega_memory.ToString("F2", CultureInfo.CurrentCulture) + " MB";
            }
            else
            {
                double giga_memory = totalPhysicalMemory / RAMEntity.GIGA_BYTE;
                prettyString = giga_memory.ToString("F2", CultureInfo.CurrentCulture) + " GB";
            }

            return prettyString;
        }
    }
}
