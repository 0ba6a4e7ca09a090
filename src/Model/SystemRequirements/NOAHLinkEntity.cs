/*
 * Wraps the version information of one file and passes both the display text and the export text
 * through to it.
 */
using Elroto.Tools.SystemCheck.Misc;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    public class NOAHLinkEntity : TypedEntity
    {
        public SCFileVersionInfo NOAHLinkFileVersion { get; set; }

        public override string DetectionText
        {
            get
            {
                string val = string.Empty;
                // Without file version info, the display text is an empty string and the export
                // contains no attributes.
                if (NOAHLinkFileVersion != null)
                {
                    val = NOAHLinkFileVersion.DetectionText;
                }
                return val;
            }
        }

        public override string ExportText
        {
            get
            {
                NameValueListFormatter nvlf = new NameValueListFormatter();
                if (NOAHLinkFileVersion != null)
                {
                    NOAHLinkFileVersion.AddToNameValueListFormatter("NOAHLink File Version", nvlf);
                }
                return nvlf.GetAsPrettyText();
            }
        }
    }
}
