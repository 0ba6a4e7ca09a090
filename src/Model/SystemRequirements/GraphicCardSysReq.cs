/*
 * Reads video controller data through WMI and judges the display colour depth.
 * GraphicCardSysReq.Detect runs the query with the property names that GraphicCardEntity supplies,
 * turns each returned WMIEntity into a GraphicCardEntity and adds it to DetectedEntities. Check
 * later walks RelevantEntities and compares the highest bits-per-pixel value against a fixed
 * minimum. GraphicCardEntity also builds the short DetectionText and the name/value ExportText for
 * each controller. The enum member names serve both as the requested WMI properties and as the
 * keys used when mapping, so the two stay in step.
 */
using System;
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    internal class GraphicCardEntity : TypedEntity
    {
        public uint? CurrentBitsPerPixel { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string DriverVersion { get; set; }
        public string DriverDate { get; set; }
        public string InstalledDisplayDrivers { get; set; }
        public string VideoProcessor { get; set; }
        public string VideoModeDescription { get; set; }

        /// <summary>
        /// Member names are used exactly as written: as the WMI property names in the query's
        /// attribute list and as lookup keys in MapToSpecificEntity. Renaming a member changes
        /// which property is read.
        /// </summary>
        private enum TSpecificWmiAttributes
        {
            CurrentBitsPerPixel,
            Caption,
            Description,
            Name,
            DriverVersion,
            DriverDate,
            InstalledDisplayDrivers,
            VideoProcessor,
            VideoModeDescription
        }

        /// <summary>
        /// Returns the nine enum names in declaration order; Detect passes them to ExecuteWmiQuery
        /// as the attributes to fetch.
        /// </summary>
        internal static string[] GetWmiAttributeNames()
        {
            return Enum.GetNames(typeof (TSpecificWmiAttributes));
        }

        /// <summary>
        /// Copies each property from the WMI row. Only CurrentBitsPerPixel is read as a number, and
        /// it stays nullable so Check can tell an unreported depth from a real value.
        /// </summary>
        internal static GraphicCardEntity MapToSpecificEntity(WMIEntity wmiEntity)
        {
            var graphicCardEntity = new GraphicCardEntity();

            graphicCardEntity.CurrentBitsPerPixel =
                wmiEntity.GetAttributeAsUInt32(TSpecificWmiAttributes.CurrentBitsPerPixel.ToString());
            graphicCardEntity.Caption = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Caption.ToString());
            graphicCardEntity.Description = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Description.ToString());
            graphicCardEntity.Name = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Name.ToString());
            graphicCardEntity.DriverVersion = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.DriverVersion.ToString());
            graphicCardEntity.DriverDate = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.DriverDate.ToString());
            graphicCardEntity.InstalledDisplayDrivers =
                wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.InstalledDisplayDrivers.ToString());
            graphicCardEntity.VideoProcessor =
                wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.VideoProcessor.ToString());
            graphicCardEntity.VideoModeDescription =
                wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.VideoModeDescription.ToString());

            return graphicCardEntity;
        }

        /// <summary>
        /// Caption and its comma are added only when Caption is non-empty. Example: Caption "X"
        /// with depth 32 gives "X, 32 BPP", and a missing depth with no caption gives "?? BPP".
        /// </summary>
        public override string DetectionText
        {
            get
            {
                string retVal = string.Empty;

                if (CurrentBitsPerPixel != null)
                {
                    retVal = (!string.IsNullOrEmpty(Caption) ? Caption + ", " : string.Empty) + CurrentBitsPerPixel + " BPP";
                }
                else
                {
                    retVal = (!string.IsNullOrEmpty(Caption) ? Caption + ", " : string.Empty) + "?? BPP";
                }

                return retVal;
            }
        }

        public override string ExportText
        {
            get
            {
                var nameValueListFormatter = new NameValueListFormatter();

                // Caption is listed first, out of the enum's order; the remaining attributes
                // follow the enum order.
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.Caption.ToString(), Caption);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.CurrentBitsPerPixel.ToString(),
                                                    CurrentBitsPerPixel);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.Description.ToString(), Description);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.Name.ToString(), Name);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.DriverVersion.ToString(), DriverVersion);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.DriverDate.ToString(), DriverDate);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.InstalledDisplayDrivers.ToString(),
                                                    InstalledDisplayDrivers);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.VideoProcessor.ToString(), VideoProcessor);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.VideoModeDescription.ToString(),
                                                    VideoModeDescription);

                return nameValueListFormatter.GetAsPrettyText();
            }
        }
    }

    internal class GraphicCardSysReq : SystemRequirementBase
    {
        /// <summary>
        /// Selects every column; the attribute list from GetWmiAttributeNames limits what the
        /// mapping reads.
        /// </summary>
        private const string _query =
            @"SELECT * FROM Win32_VideoController";

        /// <summary>
        /// Minimum colour depth, in bits per pixel, that Check accepts as OK.
        /// </summary>
        private const int REQ_BITSPERPIXEL = 24;

        public GraphicCardSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }

        protected override void Detect()
        {
            List<WMIEntity> wmiEntities = WMIQueryProvider.ExecuteWmiQuery(_query, GraphicCardEntity.GetWmiAttributeNames());
            // A null result adds nothing, so Check then finds no entities and returns Error.
            if (wmiEntities != null)
            {
                foreach (WMIEntity wmiEntity in wmiEntities)
                {
                    DetectedEntities.Add(GraphicCardEntity.MapToSpecificEntity(wmiEntity));
                }
            }
        }

        /// <summary>
        /// No relevant entity gives Error. If entities exist but none reports a depth, the result
        /// is Unknown. Otherwise the highest reported depth decides: at or above REQ_BITSPERPIXEL
        /// gives OK, below it gives Error. Example: depths 16 and 32 keep 32, so the result is OK;
        /// a single depth of 16 stays Error.
        /// </summary>
        protected override TStatus Check()
        {
            TStatus retVal = TStatus.Error;
            if (RelevantEntities.Count > 0)
            {
                uint? bitsPerPixel = null;

                // The foreach casts each relevant entity to GraphicCardEntity, so the list must
                // hold only that type, as Detect ensures.
                foreach (GraphicCardEntity graphicCardEntity in RelevantEntities)
                {
                    if (graphicCardEntity.CurrentBitsPerPixel != null)
                    {
                        if (bitsPerPixel != null)
                        {
                            // Keeps a running maximum. The first non-null depth is always taken;
                            // after that, a value not greater than the current best is skipped.
                            if (graphicCardEntity.CurrentBitsPerPixel <= bitsPerPixel)
                            {
                                continue;
                            }
                        }
                        bitsPerPixel = graphicCardEntity.CurrentBitsPerPixel.Value;
                    }
                }

                if (bitsPerPixel != null)
                {
                    if ((bitsPerPixel >= REQ_BITSPERPIXEL))
                    {
                        retVal = TStatus.OK;
                    }
                }
                else
                {
                    retVal = TStatus.Unknown;
                }
            }

            return retVal;
        }
    }
}
