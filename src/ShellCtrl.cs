/*
 * Hosts the application frame: a header, a main panel that holds one content view at a time, and a
 * footer with a left button and an exit button. The constructor creates the presenter with this
 * view. On load the shell subscribes to the model's change event and then asks the presenter to
 * enter the Intro state. ShowView builds the control asked for by interface type, gives it the
 * same presenter and swaps it into the main panel. The footer buttons follow the model's
 * application state through UpdateButtons, and their texts are read again when the language
 * changes.
 */
using System;
using System.Windows.Forms;

using Elroto.Tools.SystemCheck.Model;
using Elroto.Tools.SystemCheck.Views.Interfaces;
using Elroto.Tools.SystemCheck.Views.Implementations;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck
{
    //#################################################################
    // ShellCtrl class

    /// <summary>
    /// This is the master view of System Check's MVP implementation: The Shell
    /// It contains the viewSpot and buttons that control the appState and
    /// provides a method to swap dynamically content controls.
    /// </summary>
    public partial class ShellCtrl :  TranslatableUserControl, IShellCtrl
    {
        /// <summary>
        /// Instance as Presenter requirement 
        /// </summary>
        private readonly SCPresenter _presenter;

        //*********************************
        // Constructors

        public ShellCtrl()
        {
            // InitializeComponent runs first so the buttons and panel exist before this view is
            // handed to the presenter.
            InitializeComponent();

            // Create a presenter and pass this view to it so
            // the model can register it and can display views based on this view as well
            _presenter = new SCPresenter(this);
        }

        //*********************************
        // Event methods

        /// <summary>
        /// This event handler is called when the model 
        /// fires a ModelchangedEvent
        /// </summary>
        private void Model_ModelChangedEvent(object sender, ModelChangedEventArgs e)
        {
            // Evaluate the Hint of the model and act accordingly
            switch(e.ModelChangeHint)
            {
                //---------------------------------------------------
                case TModelChangeHint.AppStateChanged:
                    // Only the AppState hint is handled and every other hint is ignored; the new
                    // state is read from the model, not from the event arguments.
                    UpdateButtons(Presenter.Model.CurrentAppState);         // Update the buttons to new state
                    break;
            }
        }

        //*********************************
        // Accessor/Modifier methods

        public SCPresenter Presenter
        {
            // The same instance is given to every content view built in ShowView, so all views
            // work with one presenter and model.
            get { return _presenter; }
        }

        //*********************************
        // View methods

        /// <summary>
        /// This method is called after the view was fully loaded 
        /// (Important: This method is NOT called when in designer mode!)
        /// </summary>
        private void Shell_Load(object sender, EventArgs e)
        {
            // Add the version number to the header
            this.lblVersion.Text = VersionInfo.cProductVersion;

            // The shell must subscribe to model events
            _presenter.Model.ModelChangedEvent += new EventHandler<ModelChangedEventArgs>(Model_ModelChangedEvent);

            // Now that the ShellView has been loaded we can proceed to the Intro screen
            _presenter.ChangeAppState(TAppState.Intro);
        }


        /// <summary>
        /// Dynamically displays another view
        /// </summary>
		public ISCView ShowView(Type reqViewInterface)
		{
            ISCView scView = null;

            //  Map view implementations
            if (reqViewInterface == typeof(IIntroViewCtrl))
            {
                // The presenter is set in the initializer, before the control is added to the
                // panel, so it is already there when the view's Load and language handlers read
                // Presenter.Model.
                var intro = new IntroViewCtrl { Presenter = Presenter };
                scView = intro;
                // The helper clears the panel first, so the previous view is removed and only this
                // one stays.
                this.AddViewToMainPanel(intro);
            }
            else if (reqViewInterface == typeof(ISystemCheckViewCtrl))
            {
                var systemCheck = new SystemCheckViewCtrl { Presenter = Presenter };
                scView = systemCheck;
                AddViewToMainPanel(systemCheck);
            }

		    // scView is still null for any type not mapped above, including a null argument, so
		    // callers get an exception instead of a null view.
		    if(scView == null)
            {
                throw new ApplicationException("no view implementation avaiable for: " + reqViewInterface);
            }

		    return scView;
		}


        /// <summary>
        /// Changes only Text and Enabled, never Visible; the left button's visibility is set in
        /// OnLanguageChanged.
        /// </summary>
        public void UpdateButtons(TAppState newAppState)
        {
            switch (newAppState)
            {
                //--------------------------------------------
                case TAppState.Initial:
                case TAppState.Intro:
                    btnLeft.Text = TextCatalogProvider.Instance.GetTranslatedText("btnStart");
                    btnExit.Enabled = true;
                    break;

                //--------------------------------------------
                case TAppState.Running:
                    btnLeft.Text = TextCatalogProvider.Instance.GetTranslatedText("btnCancel");
                    // Exit is disabled while a check runs, so the window can't be closed from the
                    // footer until the run ends.
                    btnExit.Enabled = false;
                    break;

                //--------------------------------------------
                case TAppState.Done:
                    btnLeft.Text = TextCatalogProvider.Instance.GetTranslatedText("btnExport");
                    // Enabled is set back to true because the Cancelling state disables the left
                    // button and leaves it that way.
                    btnLeft.Enabled = true;
                    btnExit.Enabled = true;
                    break;

                //--------------------------------------------
                case TAppState.Cancelling:
                    // Only the left button is disabled; its text and the exit button's flag keep
                    // what the previous state set.
                    btnLeft.Enabled = false;
                    break;

                //--------------------------------------------
                default:
                    // A state not listed here, such as a number cast to TAppState, throws.
                    throw new ApplicationException("invalid application state: " + newAppState);

            }
        }

        //*********************************
        // Text catalog related members
        protected override void OnLanguageChanged(object sender, EventArgs args)
        {
            //Check if we are dealing with buttons
            switch (Presenter.Model.CurrentAppState)
            {
                //--------------------------------------------
                case TAppState.Intro:
                // Both texts are read again from the catalogue, so switching the language on the
                // intro screen relabels the footer at once.
                case TAppState.Initial:
                    btnExit.Text = TextCatalogProvider.Instance.GetTranslatedText("btnExit");
                    btnLeft.Text = TextCatalogProvider.Instance.GetTranslatedText("btnStart");
                    
                    // Display the left button only when the initial 
                    // pre-requisits were checked
                    btnLeft.Visible = Presenter.Model.PrerequisitsOk;
                    break;


                //--------------------------------------------
                case TAppState.Running:
                // In all three later states the left button gets the text UpdateButtons gives it,
                // btnExport when Done and btnCancel before, and its Visible and Enabled flags are
                // left as they were.
                case TAppState.Cancelling:
                case TAppState.Done:
                    btnExit.Text = TextCatalogProvider.Instance.GetTranslatedText("btnExit");
                    btnLeft.Text = TextCatalogProvider.Instance.GetTranslatedText(Presenter.Model.CurrentAppState == TAppState.Done ? "btnExport" : "btnCancel");
                    break;

                //--------------------------------------------
                default:
                    throw new ApplicationException("invalid application state");
            }

        }




        //*********************************
        // Helper methods

        /// <summary>
        /// Adds the view supplied to the main panel
        /// </summary>
        private void AddViewToMainPanel(Control currView)
        {
            // Clear panel from any controls and dispose the views removed
            Control[] oldViews = new Control[this.pnlMain.Controls.Count];
            this.pnlMain.Controls.CopyTo(oldViews, 0);
            this.pnlMain.Controls.Clear();
            foreach (Control oldView in oldViews)
            {
                oldView.Dispose();
            }

            // Add the new view to the panel and dock it
            if (currView != null)
            {
                // Docking to Fill after the add makes the view take the panel's whole area inside
                // its 5-pixel padding.
                this.pnlMain.Controls.Add(currView);
                currView.Dock = DockStyle.Fill;
                currView.Visible = true;
            }
        }

        //*** Mouse events ***
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Close the application and all views
            if (ParentForm != null)
            {
                // Closing the parent form closes the window with all its views; when the shell has
                // no parent form, the click does nothing.
                ParentForm.Close();
            }
        }

        private void btnLeft_Click(object sender, EventArgs e)
        {
            // The view doesn't check the state here; whether the click means start, cancel or
            // export is left to the presenter.
            _presenter.LeftButtonClicked();
        }

        
    }
}
