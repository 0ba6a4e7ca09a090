/*
 * Carries the version of the installed target software read from its configuration file, or null
 * when none was found, and renders it for display and export.
 */
using System;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    internal class ElrotoTargetEntity : TypedEntity
    {
        private Version _elrotoTargetVersion;

        public Version ElrotoTargetVersion
        {
            get
            {
                return _elrotoTargetVersion;
            }
            set
            {
                _elrotoTargetVersion = value;
            }
        }
        internal static ElrotoTargetEntity Create(Version elrotoTargetVersion)
        {
            ElrotoTargetEntity entity = new ElrotoTargetEntity();
            entity.ElrotoTargetVersion = elrotoTargetVersion;
            
            return entity;
        }

        public override string DetectionText
        {
            get 
            {
                string versionString = TextCatalogProvider.Instance.GetTranslatedText("Detection.notAvailable");
                Version version = ElrotoTargetVersion;
                if (version != null)
                {
                    versionString = version.ToString();
                }
                return versionString;
            }
        }

        private enum TSpecificAttributes
        {
            ElrotoTargetVersion
        }

        /// <summary>
        /// With no version, no attribute is added, so the export is whatever an empty formatter
        /// produces.
        /// </summary>
        public override string ExportText
        {
            get
            {
                NameValueListFormatter nvlf = new NameValueListFormatter();
                if (ElrotoTargetVersion != null)
                    nvlf.AddAttribute(TSpecificAttributes.ElrotoTargetVersion.ToString(), ElrotoTargetVersion);

                return nvlf.GetAsPrettyText();
            }
        }
    }
}
