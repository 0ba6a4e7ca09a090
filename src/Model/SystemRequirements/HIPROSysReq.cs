/*
 * Derives the hardware requirement entirely from ElrotoTargetSysReq: it does no detection of its
 * own and always reports IsOk as true.
 */
namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// HIPRO/NOAHlink hardware
    /// </summary>
    internal class HIPROSysReq : SystemRequirementBase
    {

        private ElrotoTargetSysReq _elrotoTargetSysReq;

        public HIPROSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }

        #region implementation

        protected override void Detect()
        {
            // The target requirement must already be detected, because its IsFullfilled is read
            // here and copied into the entity. If it is absent, no entity is added.
            this._elrotoTargetSysReq = Model.GetSystemRequirement(TSystemRequirementId.ElrotoTarget) as ElrotoTargetSysReq;

            if (_elrotoTargetSysReq != null)
            {
                var newHIPROEntity = new HIPROEntity
                {
                    ReadyForProgramming = _elrotoTargetSysReq.IsFullfilled,
                };
                DetectedEntities.Add(newHIPROEntity); // NOTE: As far as we know there is no way of detecting if NOAHlink is in the system.     
            }


        }

        protected override TStatus Check()
        {
            // Check assigns Status itself and then returns it: OK when fulfilled, Warning
            // otherwise.
            this.Status = TStatus.OK;

            if (!this.IsFullfilled)
            {
                Status = TStatus.Warning;
            }

            return this.Status;
        }

        #endregion

        public override bool IsOk
        {
            get
            {
                return true;
            }
        }

        public bool IsFullfilled
        {
            get
            {
                // Reads the target requirement again on every call rather than using the value
                // captured in Detect. Before Detect has run, the field is null and this is false.
                return (_elrotoTargetSysReq != null && _elrotoTargetSysReq.IsFullfilled);
            }
        }
    }
}
