/*
 * Holds a single flag saying whether the hardware is ready for programming, shown as one of two
 * translated texts and exported as "True" or "False".
 */
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    public class HIPROEntity : TypedEntity
    {
        public bool ReadyForProgramming
        {
            get;
            set;
        }

        public override string DetectionText
        {
            get
            {
                // Defaults to the "not prepared" text unless ReadyForProgramming is set.
                string val = TextCatalogProvider.Instance.GetTranslatedText("HIPROSysReq.notPrepared");
                if (ReadyForProgramming)
                {
                    val = TextCatalogProvider.Instance.GetTranslatedText("HIPROSysReq.prepared");
                }
                return val;
            }
        }

        public override string ExportText
        {
            get
            {
                NameValueListFormatter nvlf = new NameValueListFormatter();
                nvlf.AddAttribute("ReadyForProgramming", ReadyForProgramming.ToString());
                return nvlf.GetAsPrettyText();
            }
        }
    }
}
