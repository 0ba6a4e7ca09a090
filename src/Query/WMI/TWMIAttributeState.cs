namespace Elroto.Tools.SystemCheck.Query.WMI
{
    /// <summary>
    /// The result state that was achieved during the read attempt
    /// </summary>
    public enum TWMIAttributeState
    {
        Success,
        ReadError,
        CastError
    };
}
