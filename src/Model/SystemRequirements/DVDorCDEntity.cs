/*
 * Holds the properties of one optical drive read from a WMI row. The member names of the private
 * enum do three jobs at once: they are the WMI property names the query requests, the keys used to
 * read each value from the row and the labels in the exported text. Renaming a member therefore
 * changes all three. IsDVD and DetectionText derive a drive type and a display name from whichever
 * fields are filled.
 */
using System;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    public class DVDorCDEntity : TypedEntity
    {
        internal string Name { get; set; }
        internal string Caption { get; set; }
        internal string DeviceID { get; set; }
        internal string Description { get; set; }
        internal string Manufacturer { get; set; }
        internal string MediaType { get; set; }

        /// <summary>
        /// Each name must match a Win32_CDROMDrive property exactly, because the same strings are
        /// sent to WMI and used to read the row.
        /// </summary>
        private enum TSpecificWmiAttributes
        {
            Name, Caption, DeviceID, Description, Manufacturer, MediaType
        }

        internal static String[] GetWmiAttributeNames()
        {
            return Enum.GetNames(typeof(TSpecificWmiAttributes));
        }

        /// <summary>
        /// Copies each requested property as a string, reading it by the same enum name that was
        /// passed to the query.
        /// </summary>
        internal static DVDorCDEntity MapToSpecificEntity(WMIEntity wmiEntity)
        {
            var val = new DVDorCDEntity
            {
                Name = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Name.ToString()),
                Caption = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Caption.ToString()),
                DeviceID = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.DeviceID.ToString()),
                Description = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Description.ToString()),
                Manufacturer = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Manufacturer.ToString()),
                MediaType = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.MediaType.ToString())
            };
            return val;
        }

        /// <summary>
        /// introduced for model specific (DVD or CD) information.
        /// </summary>
        public bool IsDVD()
        {
            // Searches each of the six fields for "dvd", ignoring case, and skips null or empty
            // fields. A drive whose only hint is a Caption of "Virtual DVD-ROM" still counts as a
            // DVD.
            var val = ((!string.IsNullOrEmpty(Name)) && Name.ToLower().Contains("dvd")) ||
                   ((!string.IsNullOrEmpty(Caption)) && Caption.ToLower().Contains("dvd")) ||
                   ((!string.IsNullOrEmpty(DeviceID)) && DeviceID.ToLower().Contains("dvd")) ||
                   ((!String.IsNullOrEmpty(Description)) && Description.ToLower().Contains("dvd")) ||
                   ((!String.IsNullOrEmpty(Manufacturer)) && Manufacturer.ToLower().Contains("dvd")) ||
                   ((!String.IsNullOrEmpty(MediaType)) && MediaType.ToLower().Contains("dvd"));

            return val;
        }

        public override string DetectionText
        {
            get
            {
                // Falls back from Caption to Name to DeviceID, and finally to "??" when all three
                // are null or empty.
                var val = Caption;

                if (String.IsNullOrEmpty(val))
                    val = Name;

                if (String.IsNullOrEmpty(val))
                    val = DeviceID;

                if (String.IsNullOrEmpty(val))
                    val = "??";

                return val;
            }
        }

        public override String ExportText
        {
            get
            {
                // Lists all six attributes under their enum names, in the same order in which they
                // are requested from WMI.
                var val = new NameValueListFormatter();
                val.AddAttribute(TSpecificWmiAttributes.Name.ToString(), Name);
                val.AddAttribute(TSpecificWmiAttributes.Caption.ToString(), Caption);
                val.AddAttribute(TSpecificWmiAttributes.DeviceID.ToString(), DeviceID);
                val.AddAttribute(TSpecificWmiAttributes.Description.ToString(), Description);
                val.AddAttribute(TSpecificWmiAttributes.Manufacturer.ToString(), Manufacturer);
                val.AddAttribute(TSpecificWmiAttributes.MediaType.ToString(), MediaType);
                return val.GetAsPrettyText();
            }
        }
    }
}
