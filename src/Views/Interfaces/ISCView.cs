namespace Elroto.Tools.SystemCheck.Views.Interfaces
{
    /// <summary>
    /// Common interface of the content views the shell shows in its main panel.
    /// </summary>
    public interface ISCView
    {
    }
}
