/*
 * The presenter of System Check's MVP implementation. It owns the model, changes the application
 * state and has the shell show the content view that fits it. The left footer button starts the
 * check, cancels it while it runs and exports the result once it is done. The requirements are
 * detected one after another on a background thread; model events, progress reports and the end
 * of the run are handed back to the thread that created the presenter.
 */
using System.Collections.Generic;
using System.Threading;

using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Model;
using Elroto.Tools.SystemCheck.Views.Interfaces;

namespace Elroto.Tools.SystemCheck
{
    public class SCPresenter
    {
        /// <summary>
        /// These requirements read the results of others and so are detected last, in this order:
        /// HIPRO reads ElrotoTarget, DVD reads WebConnection, API reads ElrotoTarget, HIPRO,
        /// NOAHLink and Bluetooth.
        /// </summary>
        private static readonly TSystemRequirementId[] cDetectedLast =
        {
            TSystemRequirementId.HIPRO,
            TSystemRequirementId.DVD,
            TSystemRequirementId.API
        };

        private readonly IShellCtrl _shell;
        private ISystemCheckViewCtrl _systemCheckView;
        private SynchronizationContext _uiContext;

        public SCPresenter(IShellCtrl shell)
        {
            _shell = shell;
            Model = new SCModel();
        }

        public SCModel Model { get; private set; }

        public void ChangeAppState(TAppState newAppState)
        {
            Model.CurrentAppState = newAppState;

            if (newAppState == TAppState.Intro)
            {
                _shell.ShowView(typeof(IIntroViewCtrl));
            }
        }

        /// <summary>
        /// Start in Intro (or Initial), cancel while Running, export when Done; a click while
        /// Cancelling does nothing.
        /// </summary>
        public void LeftButtonClicked()
        {
            switch (Model.CurrentAppState)
            {
                case TAppState.Initial:
                case TAppState.Intro:
                    StartDetection();
                    break;

                case TAppState.Running:
                    // The detection thread stops after the requirement in progress.
                    ChangeAppState(TAppState.Cancelling);
                    break;

                case TAppState.Done:
                    TextExporter.ExportAndShowInNotepad(new ModelExporter(Model).GetAsText());
                    break;
            }
        }

        private void StartDetection()
        {
            ChangeAppState(TAppState.Running);

            _systemCheckView = (ISystemCheckViewCtrl)_shell.ShowView(typeof(ISystemCheckViewCtrl));
            Model.ModelChangedEvent += (sender, e) => _systemCheckView.ReportModelChange(e);
            Model.FireSystemRequirementChangedEvent(TModelChangeHint.AllSystemRequirementsChanged, TSystemRequirementId.Empty);

            _uiContext = SynchronizationContext.Current;
            List<SystemRequirementBase> detectionOrder = GetDetectionOrder();
            var detectionThread = new Thread(() => DetectAll(detectionOrder)) { IsBackground = true };
            detectionThread.Start();
        }

        /// <summary>
        /// The requirements in id order, those of cDetectedLast moved to the end.
        /// </summary>
        private List<SystemRequirementBase> GetDetectionOrder()
        {
            List<SystemRequirementBase> detectionOrder = Model.AllSystemRequirements.FindAll(
                sysReq => System.Array.IndexOf(cDetectedLast, sysReq.Id) < 0);
            foreach (TSystemRequirementId id in cDetectedLast)
            {
                detectionOrder.Add(Model.GetSystemRequirement(id));
            }

            return detectionOrder;
        }

        /// <summary>
        /// Runs on the detection thread and touches no control: progress and the end of the run
        /// are posted to the UI thread.
        /// </summary>
        private void DetectAll(List<SystemRequirementBase> detectionOrder)
        {
            for (int i = 0; i < detectionOrder.Count && Model.CurrentAppState == TAppState.Running; i++)
            {
                detectionOrder[i].DetectAndCheck();

                int progressInPerc = (i + 1) * 100 / detectionOrder.Count;
                _uiContext.Post(state => _systemCheckView.ReportProgress(progressInPerc), null);
            }

            _uiContext.Post(state => EndDetection(), null);
        }

        private void EndDetection()
        {
            Model.DetectionCanceled = Model.CurrentAppState == TAppState.Cancelling;
            ChangeAppState(TAppState.Done);
        }
    }
}
