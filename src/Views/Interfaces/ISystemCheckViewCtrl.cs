/*
 * Declares what the check view takes in: its presenter, progress in percent and model change
 * reports.
 */
using Elroto.Tools.SystemCheck.Model;

namespace Elroto.Tools.SystemCheck.Views.Interfaces
{
    public interface ISystemCheckViewCtrl : ISCView
    {
        SCPresenter Presenter { set; get; }
        void ReportProgress(int progressInPerc);
        void ReportModelChange(ModelChangedEventArgs e);
    }
}
