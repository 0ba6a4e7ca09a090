namespace Elroto.Tools.SystemCheck.Model
{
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
