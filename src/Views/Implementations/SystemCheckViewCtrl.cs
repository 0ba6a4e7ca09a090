/*
 * Shows the presenter's model as a three-column list with one row per requirement, plus a progress
 * bar and a result panel. ReportModelChange routes each change. A full change appends a row per
 * requirement. A single change finds the row whose Tag holds the id and rewrites it. Each row's
 * icon index is the requirement's status value, which lines up with the image list order
 * Undefined, Detecting, OK, Warning, Error, Unknown. Once the model is Done, the result panel
 * shows cancel, success or failure. Texts come from the text catalog on load and on each language
 * change, keyed by control name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Elroto.Tools.SystemCheck.Model;
using Elroto.Tools.SystemCheck.Properties;
using Elroto.Tools.SystemCheck.TextCatalog;
using Elroto.Tools.SystemCheck.Views.Interfaces;

namespace Elroto.Tools.SystemCheck.Views.Implementations
{
    /// <summary>
    /// Member values double as the list's column indices and as parts of the text keys.
    /// </summary>
    public enum TColumnHeader
    {
        SystemRequirement,
        Recommended,
        Detected
    }

    public partial class SystemCheckViewCtrl : TranslatableUserControl, ISystemCheckViewCtrl
    {
        public SystemCheckViewCtrl()
        {
            InitializeComponent();
        }

        #region ISystemCheckViewCtrl implementation

        /// <summary>
        /// Must be set before the control loads or gets a report, because load, language changes
        /// and model reports all read Presenter.Model.
        /// </summary>
        public SCPresenter Presenter { get; set; }

        void ISystemCheckViewCtrl.ReportProgress(int progressInPerc)
        {
            // Passed on as is; the designer gives the bar a range of 0 to 100.
            ctrlProgressBarOpt.Value = progressInPerc;
        }

        #endregion ISystemCheckViewCtrl implementation

        #region View control

        #region ListView

        private void ResizeColumns()
        {
            // BeginUpdate and EndUpdate keep the list from redrawing after each of the three
            // resizes; ColumnContent fits each column to its widest cell.
            ctrlListView.BeginUpdate();
            ctrlListView.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            ctrlListView.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
            ctrlListView.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
            ctrlListView.EndUpdate();
        }

        private void ReloadAllSystemRequirements()
        {
            SCModel model = Presenter.Model;

            foreach (SystemRequirementBase sysReq in model.AllSystemRequirements)
            {
                // Items are appended without clearing the list first, so each call adds one row
                // per requirement after any rows already there.
                ListViewItem lvItem = ctrlListView.Items.Add(sysReq.DescriptionUI);
                // GetListViewItemByKey matches rows by this Tag, so every row must carry a
                // TSystemRequirementId.
                lvItem.Tag = sysReq.Id;
                MapSysReqItemToUIItem(sysReq, lvItem);
            }
            ResizeColumns();
        }

        private ListViewItem GetListViewItemByKey(TSystemRequirementId key)
        {
            ListViewItem viewItem = null;

            // Linear scan that returns the first row whose Tag equals the key, or null when none
            // does; the unboxing cast fails if a Tag is not a TSystemRequirementId.
            foreach (ListViewItem listViewItem in ctrlListView.Items)
                if ((TSystemRequirementId)listViewItem.Tag == key)
                {
                    viewItem = listViewItem;
                    break;
                }

            return viewItem;
        }

        private void UpdateSingleSystemRequirement(TSystemRequirementId changedId)
        {
            SCModel model = Presenter.Model;
            SystemRequirementBase sysReq = model.GetSystemRequirement(changedId);

            ListViewItem lvItemChanged = GetListViewItemByKey(changedId);

            // Does nothing when the id has no requirement, as for Empty, or no row yet, e.g. a
            // single change reported before the full reload.
            if (sysReq != null && lvItemChanged != null)
            {
                MapSysReqItemToUIItem(sysReq, lvItemChanged);
                ResizeColumns();
            }
        }

        private void MapSysReqItemToUIItem(SystemRequirementBase sysReq, ListViewItem uiItem)
        {
            // The status value is the image index: OK is 2, which is ok_16.png, and Unknown is 5,
            // which is question_16.png.
            uiItem.ImageIndex = (int)sysReq.Status;
            uiItem.Name = sysReq.DescriptionUI;

            // A fresh row holds only its main text, so Count is 1 and two subitems are added;
            // later calls overwrite columns 1 and 2.
            if (uiItem.SubItems.Count > 1)
            {
                uiItem.ToolTipText = sysReq.AdditionalInfo;
                uiItem.SubItems[1].Text = sysReq.RecommendedUI;
                uiItem.SubItems[2].Text = sysReq.DetectedUI;
            }
            else
            {
                uiItem.ToolTipText = sysReq.AdditionalInfo;
                uiItem.SubItems.Add(sysReq.RecommendedUI);
                uiItem.SubItems.Add(sysReq.DetectedUI);
            }
        }

        #endregion ListView

        void ISystemCheckViewCtrl.ReportModelChange(ModelChangedEventArgs e)
        {
            SCModel model = Presenter.Model;

            if (e.ModelChangeHint == TModelChangeHint.AllSystemRequirementsChanged)
            {
                ReloadAllSystemRequirements();
            }
            else if (e.ModelChangeHint == TModelChangeHint.SingleSystemRequirementsChanged)
            {
                UpdateSingleSystemRequirement(e.ChangedSystemRequirementItemId);
            }

            // Checked after every hint, AppStateChanged included, so once the model is Done each
            // event refreshes the result panel.
            if (model.CurrentAppState == TAppState.Done)
            {
                ShowResultPanel(model.DetectionCanceled, model.OverallStatus);
            }
        }

        private void ShowResultPanel(Boolean canceled, TStatus status)
        {
            pnlResult.Visible = true;

            // A cancel takes precedence over the status; otherwise only OK and Error are handled
            // and any other status throws.
            if (!canceled)
            {
                switch (status)
                {
                    case TStatus.OK:
                        // The key is the control name plus a suffix, e.g. lblResult.OK.
                        lblResult.Text = TextCatalogProvider.Instance.GetTranslatedText(this.lblResult.Name + ".OK");
                        pngResult.Image = Resources.ok_32;
                        break;

                    case TStatus.Error:
                        lblResult.Text = TextCatalogProvider.Instance.GetTranslatedText(this.lblResult.Name + ".Error");
                        pngResult.Image = Resources.error_32;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("status");
                }
            }
            else
            {
                lblResult.Text = TextCatalogProvider.Instance.GetTranslatedText(this.lblResult.Name + ".Cancelled");
                pngResult.Image = Resources.cancel_32;
            }
        }

        protected override void OnLanguageChanged(Object sender, EventArgs args)
        {
            lblTitle.Text = TextCatalogProvider.Instance.GetTranslatedText(this.lblTitle.Name);
            lblOverallProgress.Text = TextCatalogProvider.Instance.GetTranslatedText(this.lblOverallProgress.Name);
            // The result panel shows only once the model is Done; its text is then read again
            // for the result that is showing.
            if (Presenter.Model.CurrentAppState == TAppState.Done)
            {
                ShowResultPanel(Presenter.Model.DetectionCanceled, Presenter.Model.OverallStatus);
            }

            // The TColumnHeader order must match the designer's column order; keys join the list
            // name and the member name, e.g. ctrlListView.Detected.
            ctrlListView.Columns[(int)TColumnHeader.SystemRequirement].Text = TextCatalogProvider.Instance.GetTranslatedText(this.ctrlListView.Name + "." + TColumnHeader.SystemRequirement);
            ctrlListView.Columns[(int)TColumnHeader.Recommended].Text = TextCatalogProvider.Instance.GetTranslatedText(this.ctrlListView.Name + "." + TColumnHeader.Recommended);
            ctrlListView.Columns[(int)TColumnHeader.Detected].Text = TextCatalogProvider.Instance.GetTranslatedText(this.ctrlListView.Name + "." + TColumnHeader.Detected);
        }

        #endregion View control

        private void SystemCheckViewCtrl_Load(Object sender, EventArgs e)
        {
            // Fills all translated texts once when the control loads, by the same path a language
            // change takes.
            OnLanguageChanged(this, EventArgs.Empty);
        }
    }
}
