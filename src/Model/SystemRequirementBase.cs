/*
 * Common base for one system requirement check. A subclass fills DetectedEntities in Detect and
 * returns a status from Check. DetectAndCheck runs both, builds the detected text from the
 * relevant entities, and raises the model's change event before and after when a model is set.
 * Display properties look up translated texts by ids built from the subclass name, while the
 * export text uses default texts, every detected entity and any recorded errors. Exceptions from
 * Detect or Check are caught and turned into an Error status with a short error summary in
 * AdditionalInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model {
    public abstract class SystemRequirementBase {
        private const string SYSREQ_DESCRIPTION = "description";
        private const string SYSREQ_RECOMMENDED = "recommended";
        private const string SEPARATOR = " ∙ ";
        private const string CRNEWLINE = "\r\n";

        public SCModel Model { get; private set; }
        protected ErrorInfo ErrorInfo { get; private set; }

        public List<TypedEntity> DetectedEntities { get; private set; }
        public TSystemRequirementId Id { get; private set; }
        public string DescriptionId { get; set; }
        /// <summary>
        /// Reads the catalog on every access, so the text follows the current translation.
        /// </summary>
        public string DescriptionUI { get { return TextCatalogProvider.Instance.GetTranslatedText(DescriptionId); } }
        public string RecommendedId { get; set; }
        public string RecommendedUI { get {return TextCatalogProvider.Instance.GetTranslatedText(RecommendedId); } }
        public string Detected { get; set; }
        /// <summary>
        /// Returns the stored Detected text as is; it is already built from translated entity
        /// texts.
        /// </summary>
        public string DetectedUI { get { return Detected; } }
        public string AdditionalInfo { get; set; }
        public TStatus Status { get; set; }

        public string StatusUI {
            get {
                string uiStatus = TextCatalogProvider.Instance.GetTranslatedText("TStatus." + Status);
                // The lookup still runs for Undefined, but its result is replaced by an empty
                // string, so an unchecked requirement shows a blank status cell.
                if (Status == TStatus.Undefined) {
                    uiStatus = string.Empty;
                }

                return uiStatus;
            }
        }

        protected SystemRequirementBase(SCModel model, TSystemRequirementId systemRequirementId) {
            ErrorInfo = null;
            DetectedEntities = new List<TypedEntity>();
            Id = systemRequirementId;
            Status = TStatus.Undefined;
            Model = model;
            // The ids come from the runtime type name, so APISysReq gets "APISysReq.description"
            // and "APISysReq.recommended"; renaming a subclass changes its catalog keys.
            DescriptionId = GetType().Name + ".description";
            RecommendedId = GetType().Name + ".recommended";
        }

        /// <summary>
        /// Subclasses can override this to narrow what appears in the detected text. The export
        /// always uses all DetectedEntities.
        /// </summary>
        public virtual List<TypedEntity> RelevantEntities {
            get { return DetectedEntities; }
        }

        public void DetectAndCheck() {
            // The Detecting status is set and announced before Detect runs, so listeners see that
            // state while detection is in progress.
            Status = TStatus.Detecting;
            if (Model != null) {
                Model.FireSystemRequirementChangedEvent(TModelChangeHint.SingleSystemRequirementsChanged, Id);
            }

            try{
                Detect();
                // Detected is set only after Detect succeeds. On an exception it is replaced below
                // by the failure text instead.
                Detected = GetDetectedText();
                Status = Check();
            }
            catch (Exception ex) {
                Detected = TextCatalogProvider.Instance.GetTranslatedText("Detection.failed");
                // An exception with an empty message is not recorded and leaves AdditionalInfo
                // unchanged, but the status still becomes Error.
                if (!string.IsNullOrEmpty(ex.Message)) {
                    AddErrorInfo(ex);
                    // The summary covers every error recorded so far, including any a subclass
                    // added through AddErrorInfo during Detect.
                    AdditionalInfo = ErrorInfo.GetErrorsAsShortText();
                }
                Status = TStatus.Error;
            }

            if (Model != null) {
                // Raised in every case, including after a caught exception, so listeners always
                // learn the final status.
                Model.FireSystemRequirementChangedEvent(TModelChangeHint.SingleSystemRequirementsChanged, Id);
            }
        }

        protected void AddErrorInfo(Exception ex) {
            // ErrorInfo is created lazily. It stays null until the first error, and
            // GetEntitiesAsText uses that null to skip the error section.
            if (ErrorInfo == null) {
                ErrorInfo = new ErrorInfo();
            }

            ErrorInfo.AddException(ex);
        }

        public virtual bool IsOk {
            get {
                bool isOk = true;
                // Only Error counts as not OK; any other status, including Undefined and
                // Detecting, yields true.
                if (Status == TStatus.Error) {
                    isOk = false;
                }

                return isOk;
            }
        }

        protected abstract void Detect();
        protected abstract TStatus Check();

        protected enum TEntityType {
            DetectedEntities,
            RelevantEntities,
        };

        protected enum TEntityState {
            DetectedState,
            ExportState, 
        };

        public string GetDetectedText() {
            return GetEntitiesAsText(TEntityType.RelevantEntities, TEntityState.DetectedState);
        }

        public string GetExportText() {
            return GetEntitiesAsText(TEntityType.DetectedEntities, TEntityState.ExportState);
        }

        /// <summary>
        /// In detected state, entity texts are joined on one line, so "A" and "B" give "A ∙ B". In
        /// export state, each entity's text goes on its own lines with a blank line between
        /// entities. The separator is added only once sb has content, so an entity with an empty
        /// text at the start gets no separator before the next one.
        /// </summary>
        protected string GetEntitiesAsText(TEntityType entityType, TEntityState entityState) {
            StringBuilder sb = new StringBuilder();
            List<TypedEntity> entities = DetectedEntities;
            if (entityType == TEntityType.RelevantEntities) {
                entities = RelevantEntities;
            }

            if ((entities != null) && (entities.Count > 0)) {
                foreach (var te in entities) {
                    var text = string.Empty;
                    if (entityState == TEntityState.DetectedState) {
                        if (sb.Length > 0) {
                            text += SEPARATOR;
                        }
                        text += te.DetectionText;
                        sb.Append(text);
                    }
                    else if (entityState == TEntityState.ExportState) {
                        if (sb.Length > 0) {
                            text += CRNEWLINE;
                        }
                        text += te.ExportText;
                        sb.AppendLine(text);
                    }
                }
            }
            else {
                // With no entities, a "not available" text is shown instead: the translated text
                // for display, the default text for export.
                if (entityState == TEntityState.DetectedState) {
                    sb.Append(TextCatalogProvider.Instance.GetTranslatedText("Detection.notAvailable"));
                }
                else if (entityState == TEntityState.ExportState) {
                    sb.AppendLine(TextCatalogProvider.Instance.GetDefaultText("Detection.notAvailable"));
                }
            }

            // Errors are listed only in the export text, after the entities.
            if ((entityState == TEntityState.ExportState) && (ErrorInfo != null)) {
                sb.AppendLine(ErrorInfo.GetErrorsAsLongText());
            }

            return sb.ToString();
        }

    }
}
