/*
 * Describes one detected .NET Framework installation (its version, an optional service pack number
 * and whether it is the client profile) and builds display and export texts from those values.
 */
using System;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    internal class DotNetEntity : TypedEntity
    {
        public Version Version { get; set; }

        public bool? IsClientProfile { get; set; }

        public int? ServicePack { get; set; }
        /// <summary>
        /// Versions from 4.5.1 upward are shown with three parts so that 4.5.1 and 4.5.2 stay
        /// distinguishable; older versions show two parts.
        /// </summary>
        private static readonly Version cDotNetVersion451 = new Version(4, 5, 1);

        internal static DotNetEntity Create(Version version, int? servicePackNumber = null, bool? isClientProfile = null)
        {
            DotNetEntity dne = new DotNetEntity();
            dne.Version = version;
            dne.ServicePack = servicePackNumber;
            dne.IsClientProfile = isClientProfile;
            return dne;
        }

        public override string DetectionText
        {
            // Builds "3.5 SP1" for a 3.5 version with service pack 1, and "4.0 Client Profile" for
            // a 4.0 client entry. A null Version gives an empty string and hides the service pack
            // and profile as well. An unknown profile counts as not client.
            get
            {
                string versionString = string.Empty;
                if (Version != null)
                {
                    if (Version >= cDotNetVersion451)
                    {
                        versionString = Version.ToString(3);
                    }
                    else
                    {
                        versionString = Version.ToString(2);
                    }
                    if (ServicePack != null)
                    {
                        versionString = versionString + " SP" + ServicePack.ToString();
                    }
                    if (IsClientProfile.GetValueOrDefault(false))
                    {
                        versionString = versionString + " Client Profile";
                    }
                }
                return versionString;
            }
        }

        public override string ExportText
        {
            get 
            {
                NameValueListFormatter nvlf = new NameValueListFormatter();
                nvlf.AddAttribute("Full Version", Version);
                nvlf.AddAttribute("Service Pack", ServicePack);

                // The Profile line appears only when the profile is known, and reads "Client
                // Profile" or "Full".
                if (IsClientProfile != null)
                {
                    string clientProfileValue = IsClientProfile.Value ? "Client Profile" : "Full";
                    nvlf.AddAttribute("Profile", clientProfileValue);
                }
                return nvlf.GetAsPrettyText();
            }
        }
    }
}
