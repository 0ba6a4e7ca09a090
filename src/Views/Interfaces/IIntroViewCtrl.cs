namespace Elroto.Tools.SystemCheck.Views.Interfaces
{
    /// <summary>
    /// Interface for the view that shows the intro() with items for selection and OK/Cancel button
    /// </summary>
    public interface IIntroViewCtrl : ISCView
    {
        /// <summary>
        /// Presenter etc. concept
        /// </summary>
        SCPresenter Presenter { set; get; }
    }
}
