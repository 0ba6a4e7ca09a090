using System;
using System.Collections.Generic;
using System.Threading;

using Elroto.Tools.SystemCheck.Model.SystemRequirements;

namespace Elroto.Tools.SystemCheck.Model
{
    /// <summary>
    /// Holds the application state and the system requirements, and tells its listeners about
    /// every change through ModelChangedEvent.
    /// </summary>
    public class SCModel
    {
        /// <summary>
        /// Events fired on another thread, such as the detection thread, are sent to the thread that
        /// created the model, so listeners may touch their controls; the firing thread waits, so
        /// listeners see each state a requirement passes through.
        /// </summary>
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;
        private readonly int _uiThreadId = Thread.CurrentThread.ManagedThreadId;

        private TAppState _currentAppState = TAppState.Initial;

        public event EventHandler<ModelChangedEventArgs> ModelChangedEvent;

        public SCModel()
        {
            // One requirement per TSystemRequirementId but Empty, in id order.
            AllSystemRequirements = new List<SystemRequirementBase>
            {
                new APISysReq(this, TSystemRequirementId.API),
                new BluetoothSysReq(this, TSystemRequirementId.Bluetooth),
                new DotNetSysReq(this, TSystemRequirementId.DotNet),
                new DVDSysReq(this, TSystemRequirementId.DVD),
                new GraphicCardSysReq(this, TSystemRequirementId.GraphicCard),
                new HDSysReq(this, TSystemRequirementId.HD),
                new HIPROSysReq(this, TSystemRequirementId.HIPRO),
                new ElrotoTargetSysReq(this, TSystemRequirementId.ElrotoTarget),
                new NOAHLinkSysReq(this, TSystemRequirementId.NOAHLink),
                new NOAHSysReq(this, TSystemRequirementId.NOAH),
                new OSSysReq(this, TSystemRequirementId.OS),
                new ProcessorSysReq(this, TSystemRequirementId.Processor),
                new RAMSysReq(this, TSystemRequirementId.RAM),
                new ScreenResolutionSysReq(this, TSystemRequirementId.ScreenResolution),
                new SoundCardSysReq(this, TSystemRequirementId.SoundCard),
                new WebBrowserSysReq(this, TSystemRequirementId.WebBrowser),
                new InetConnectionSysReq(this, TSystemRequirementId.WebConnection),
            };
        }

        public List<SystemRequirementBase> AllSystemRequirements { get; private set; }

        /// <summary>
        /// Setting the state fires AppStateChanged, even when the state stays the same.
        /// </summary>
        public TAppState CurrentAppState
        {
            get { return _currentAppState; }
            set
            {
                _currentAppState = value;
                FireSystemRequirementChangedEvent(TModelChangeHint.AppStateChanged, TSystemRequirementId.Empty);
            }
        }

        public bool DetectionCanceled { get; set; }

        /// <summary>
        /// Windows XP (5.1) is the oldest system OSSysReq rates.
        /// </summary>
        public bool CanExecUnderCurrentOS
        {
            get { return Environment.OSVersion.Version >= new Version(5, 1); }
        }

        public bool HasRequiredCodeAccessPermissions
        {
            get { return AppDomain.CurrentDomain.IsFullyTrusted; }
        }

        public bool PrerequisitsOk
        {
            get { return CanExecUnderCurrentOS && HasRequiredCodeAccessPermissions; }
        }

        /// <summary>
        /// Error when any requirement is not ok, else OK; the result panel shows only these two.
        /// </summary>
        public TStatus OverallStatus
        {
            get { return AllSystemRequirements.TrueForAll(sysReq => sysReq.IsOk) ? TStatus.OK : TStatus.Error; }
        }

        /// <summary>
        /// Null when no requirement has the id, as for Empty.
        /// </summary>
        public SystemRequirementBase GetSystemRequirement(TSystemRequirementId id)
        {
            return AllSystemRequirements.Find(sysReq => sysReq.Id == id);
        }

        public void FireSystemRequirementChangedEvent(TModelChangeHint modelChangeHint, TSystemRequirementId changedId)
        {
            var args = new ModelChangedEventArgs(modelChangeHint, changedId);
            if (_uiContext != null && Thread.CurrentThread.ManagedThreadId != _uiThreadId)
            {
                _uiContext.Send(state => OnModelChangedEvent(args), null);
            }
            else
            {
                OnModelChangedEvent(args);
            }
        }

        private void OnModelChangedEvent(ModelChangedEventArgs args)
        {
            if (ModelChangedEvent != null)
                ModelChangedEvent(this, args);
        }
    }

    public class ModelChangedEventArgs : EventArgs
    {
        public ModelChangedEventArgs(TModelChangeHint modelChangeHint, TSystemRequirementId changedSystemRequirementItemId)
        {
            ModelChangeHint = modelChangeHint;
            ChangedSystemRequirementItemId = changedSystemRequirementItemId;
        }

        public TModelChangeHint ModelChangeHint { get; private set; }
        public TSystemRequirementId ChangedSystemRequirementItemId { get; private set; }
    }

    /// <summary>
    /// Intro is optional, so Running can follow Initial directly.
    /// </summary>
    public enum TAppState
    {
        Initial,
        Intro, //optional state
        Running,
        Cancelling,
        Done
    }

    /// <summary>
    /// Order fixes the image index used for each row icon in the list view.
    /// </summary>
    public enum TStatus
    {
        Undefined,
        Detecting,
        OK,
        Warning,
        Error,
        Unknown
    }

    public enum TSystemRequirementId
    {
        // values are used as index on list/array
        Empty = 0,

        API = 1,
        Bluetooth = 2,
        DotNet = 3,
        DVD = 4,
        GraphicCard = 5,
        HD = 6,
        HIPRO = 7,
        ElrotoTarget = 8,
        NOAHLink = 9,
        NOAH = 10,
        OS = 11,
        Processor = 12,
        RAM = 13,
        ScreenResolution = 14,
        SoundCard = 15,
        WebBrowser = 16,
        WebConnection = 17
    }

    public enum TModelChangeHint
    {
        AppStateChanged,
        AllSystemRequirementsChanged,
        SingleSystemRequirementsChanged
    }
}
