/*
 * Holds one drive's identifier, free space, drive type and media type, taken from a WMI row, and
 * formats them for display and export. MapToSpecificEntity reads the properties named by the
 * private enum and turns the numeric drive and media codes into the public enums; codes outside
 * those enums fall back to Unknown. DetectionText joins the drive identifier, a readable
 * free-space figure from ConvertToString and a translated suffix. ExportText lists the stored
 * values.
 */
using System;
using System.Globalization;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    public class HDEntity : TypedEntity
    {
        /// <summary>
        /// Binary units of 1024, 1,048,576 and 1,073,741,824 bytes, used as both thresholds and
        /// divisors in ConvertToString.
        /// </summary>
        public const double KILO_BYTE = 1024;
        public const double MEGA_BYTE = KILO_BYTE * KILO_BYTE;
        public const double GIGA_BYTE = KILO_BYTE * KILO_BYTE * KILO_BYTE;

        /// <summary>
        /// Member names are the WMI property names requested and used as lookup keys in
        /// MapToSpecificEntity.
        /// </summary>
        private enum TSpecificWmiAttributes
        {
            DeviceID,
            FreeSpace,
            MediaType,
            DriveType
        }
        //For DriveType see: http://msdn.microsoft.com/en-us/library/aa394173.aspx
        public enum TDriveType
        {
            Unknown = 0,
            NoRootDirectory = 1,
            RemovableDisk = 2,
            LocalDisk = 3,
            NetworkDrive = 4,
            CompactDisc = 5,
            RAMDisk = 6
        }

        /// <summary>
        /// Only code 12 has a name of its own; any other reported code becomes Unknown in
        /// MapToSpecificEntity.
        /// </summary>
        public enum TMediaType
        {
            Unknown = 0,
            FixedHDMedia = 12
        }

        public string DeviceID { get; set; }
        public TMediaType? MediaType { get; set; }
        public TDriveType? DriveType { get; set; }

        private ulong? _freeSpace;
        public ulong? FreeSpace { get { return _freeSpace; } set { _freeSpace = value; } }

        internal static string[] GetWmiAttributeNames()
        {
            return Enum.GetNames(typeof(TSpecificWmiAttributes));
        }

        internal static HDEntity MapToSpecificEntity(WMIEntity wmiEntity)
        {
            var hdEntity = new HDEntity();

            hdEntity.DeviceID = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.DeviceID.ToString());
            hdEntity.FreeSpace = wmiEntity.GetAttributeAsUInt64(TSpecificWmiAttributes.FreeSpace.ToString());

            // A missing value leaves DriveType null, which is distinct from a reported but
            // unrecognised code mapped to Unknown.
            uint? driveType = wmiEntity.GetAttributeAsUInt32(TSpecificWmiAttributes.DriveType.ToString());
            if (driveType != null)
            {
                // The check runs on the cast value. Example: 3 maps to LocalDisk, while 9 is not a
                // member and falls back to Unknown.
                if (Enum.IsDefined(typeof(TDriveType), (TDriveType)driveType))
                {
                    hdEntity.DriveType = (TDriveType)driveType;
                }
                else
                {
                    // some unknown drive type returned
                    hdEntity.DriveType = TDriveType.Unknown;
                }
            }

            uint? mediaType = wmiEntity.GetAttributeAsUInt32(TSpecificWmiAttributes.MediaType.ToString());
            if (mediaType != null)
            {
                if (Enum.IsDefined(typeof(TMediaType), (TMediaType)mediaType))
                {
                    hdEntity.MediaType = (TMediaType)mediaType;
                }
                else
                {
                    // some unknown media type returned
                    hdEntity.MediaType = TMediaType.Unknown;
                }
            }

            return hdEntity;
        }

        /// <summary>
        /// Either part may be missing. With no DeviceID the text starts with the size; with no
        /// FreeSpace only the DeviceID remains; with neither, the text is empty.
        /// </summary>
        public override string DetectionText
        {
            get
            {
                string retVal = string.Empty;
                if (!string.IsNullOrEmpty(DeviceID))
                {
                    retVal = DeviceID;
                }

                if (FreeSpace != null)
                {
                    retVal += (!string.IsNullOrEmpty(DeviceID) ? " " : string.Empty) + ConvertToString(FreeSpace.Value) + " ";

                    retVal += TextCatalogProvider.Instance.GetTranslatedText("HDSysReq.free");
                }
                return retVal;
            }
        }

        public override string ExportText
        {
            get
            {
                var nameValueListFormatter = new NameValueListFormatter();
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.DeviceID.ToString(), DeviceID);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.DriveType.ToString(), DriveType);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.FreeSpace.ToString(), FreeSpace);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.MediaType.ToString(), MediaType);

                return nameValueListFormatter.GetAsPrettyText();
            }
        }

        /// <summary>
        /// Picks the largest unit the value reaches and prints two decimals, using the current
        /// culture's separator. Example: 512 bytes gives 0.50 KB, 1,572,864 bytes is under
        /// GIGA_BYTE and gives 1.50 MB, and 5,368,709,120 bytes gives 5.00 GB.
        /// </summary>
        private static string ConvertToString(ulong freeSpace)
        {
            string retVal = string.Empty;
            if (freeSpace < MEGA_BYTE)
            {
                // Dividing by a double constant makes this floating-point division, so the
                // fraction is kept.
                double val = freeSpace / KILO_BYTE;
                retVal = val.ToString("F2", CultureInfo.CurrentCulture) +
                         " KB";
            }
            else
            {
                if (freeSpace < GIGA_BYTE)
                {
                    double val = freeSpace / MEGA_BYTE;
                    retVal = val.ToString("F2", CultureInfo.CurrentCulture) +
                             " MB";
                }
                else
                {
                    retVal = (freeSpace / GIGA_BYTE).ToString("F2", CultureInfo.CurrentCulture) +
                             " GB";
                }
            }

            return retVal;
        }
    }
}
