/*
 * Decides whether this requirement is met by reading the state of four other requirements from the
 * model. It is met by ICube2 or ICube from the target requirement, by HIPRO, or by NOAHLink
 * together with Bluetooth. The result reflects those requirements' state at the moment Detect
 * runs. It is stored as one entity that shows a prepared or not-prepared text and exports the flag
 * as a single name/value line.
 */
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements {
    class ElrotoAPIEntity : TypedEntity {
        public bool IsAtLeastOneSubSystemPresent { get; set; }

        public override string DetectionText {
            get {
                string retText = string.Empty;
                if (IsAtLeastOneSubSystemPresent) {
                    retText = TextCatalogProvider.Instance.GetTranslatedText("APISysReq.prepared");
                }
                else {
                    retText = TextCatalogProvider.Instance.GetTranslatedText("APISysReq.notPrepared");
                }

                return retText;
            }
        }

        public override string ExportText {
            get {
                NameValueListFormatter nvlf = new NameValueListFormatter();
                // The bool is exported through Convert.ToString, so it appears as True or False.
                nvlf.AddAttribute("IsAtLeastOneSubSystemPresent", IsAtLeastOneSubSystemPresent);

                return nvlf.GetAsPrettyText();
            }
        }
    }

    class APISysReq : SystemRequirementBase {
        private ElrotoTargetSysReq _elrotoTargetSysReq { get; set; }
        private HIPROSysReq _hiProSysReq { get; set; }
        private NOAHLinkSysReq _noahLinkSysReq { get; set; }
        private BluetoothSysReq _bluetoothSysReq { get; set; }
      

        public APISysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId) {
            _elrotoTargetSysReq = null;
            _hiProSysReq = null;
            _noahLinkSysReq = null;
            _bluetoothSysReq = null;
        }

        protected override void Detect() {
            // The "as" casts give null when the model returns nothing or a different type. The
            // Has… properties below then report false rather than throwing.
            _elrotoTargetSysReq = Model.GetSystemRequirement(TSystemRequirementId.ElrotoTarget) as ElrotoTargetSysReq;
            _hiProSysReq = Model.GetSystemRequirement(TSystemRequirementId.HIPRO) as HIPROSysReq;
            _noahLinkSysReq = Model.GetSystemRequirement(TSystemRequirementId.NOAHLink) as NOAHLinkSysReq;
            _bluetoothSysReq = Model.GetSystemRequirement(TSystemRequirementId.Bluetooth) as BluetoothSysReq;
            ElrotoAPIEntity te = new ElrotoAPIEntity();
            // NOAHLink alone, or Bluetooth alone, is not enough; both must be fulfilled for that
            // path to count.
            te.IsAtLeastOneSubSystemPresent = HasICube2 || HasICube || HasHIPRO || (HasNoahLink && HasBluetooth);
            DetectedEntities.Add(te);
        }

        protected override TStatus Check() {
            // Repeats the condition from Detect over the same stored references, so the status is
            // OK exactly when the entity's flag was set to true, unless those requirements change
            // in between.
            if (HasICube2 || HasICube || HasHIPRO || (HasNoahLink && HasBluetooth)) {
                return TStatus.OK;
            }
            
            return TStatus.Error;
        }

        /// <summary>
        /// Each helper returns false when its requirement was not found, so a missing requirement
        /// simply removes that option.
        /// </summary>
        bool HasICube2 { get { return (_elrotoTargetSysReq != null) && _elrotoTargetSysReq.HasICube2; } }
        bool HasICube { get { return (_elrotoTargetSysReq != null) && _elrotoTargetSysReq.HasICube; } }
        bool HasNoahLink { get { return (_noahLinkSysReq != null) && _noahLinkSysReq.IsFullfilled; } }
        bool HasHIPRO { get { return (_hiProSysReq != null) && _hiProSysReq.IsFullfilled; } }
        bool HasBluetooth { get { return (_bluetoothSysReq != null) && _bluetoothSysReq.IsFullfilled; } }
    }
}
