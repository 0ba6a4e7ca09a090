namespace Elroto.Tools.SystemCheck.Views.Implementations
{
    partial class SystemCheckViewCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblCanceled;
        private System.Windows.Forms.ListView ctrlListView;
        private System.Windows.Forms.ImageList ctrlImageList;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlMiddle;
        private System.Windows.Forms.Label lblOverallProgress;
        private System.Windows.Forms.Panel pnlResult;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.PictureBox pngResult;
        private Elroto.Tools.SystemCheck.UserControls.SmoothProgressBar ctrlProgressBarOpt;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemCheckViewCtrl));
            this.lblCanceled = new System.Windows.Forms.Label();
            this.ctrlListView = new System.Windows.Forms.ListView();
            this.ctrlImageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lblOverallProgress = new System.Windows.Forms.Label();
            this.ctrlProgressBarOpt = new Elroto.Tools.SystemCheck.UserControls.SmoothProgressBar();
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlMiddle = new System.Windows.Forms.Panel();
            this.pnlResult = new System.Windows.Forms.Panel();
            this.lblResult = new System.Windows.Forms.Label();
            this.pngResult = new System.Windows.Forms.PictureBox();
            System.Windows.Forms.ColumnHeader lvHeaderSystemRequirement = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader lvHeaderSystemRequirementsRecommended = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader lvHeaderSystemRequirementsDetected = new System.Windows.Forms.ColumnHeader();
            this.pnlBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.pnlMiddle.SuspendLayout();
            this.pnlResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pngResult)).BeginInit();
            this.SuspendLayout();
            // 
            // lvHeaderSystemRequirement
            // 
            lvHeaderSystemRequirement.Text = "System Requirement";
            lvHeaderSystemRequirement.Width = 196;
            // 
            // lvHeaderSystemRequirementsRecommended
            // 
            lvHeaderSystemRequirementsRecommended.Text = "RecommendedId";
            lvHeaderSystemRequirementsRecommended.Width = 256;
            // 
            // lvHeaderSystemRequirementsDetected
            // 
            lvHeaderSystemRequirementsDetected.Text = "Detected";
            lvHeaderSystemRequirementsDetected.Width = 228;
            // 
            // lblCanceled
            // 
            this.lblCanceled.AutoSize = true;
            this.lblCanceled.Location = new System.Drawing.Point(22, 142);
            this.lblCanceled.Name = "lblCanceled";
            this.lblCanceled.Size = new System.Drawing.Size(0, 13);
            this.lblCanceled.TabIndex = 4;
            // 
            // ctrlListView
            // 
            this.ctrlListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            lvHeaderSystemRequirement,
            lvHeaderSystemRequirementsRecommended,
            lvHeaderSystemRequirementsDetected});
            this.ctrlListView.FullRowSelect = true;
            this.ctrlListView.Location = new System.Drawing.Point(10, 6);
            this.ctrlListView.MultiSelect = false;
            this.ctrlListView.Name = "ctrlListView";
            this.ctrlListView.ShowItemToolTips = true;
            this.ctrlListView.Size = new System.Drawing.Size(830, 454);
            this.ctrlListView.SmallImageList = this.ctrlImageList;
            this.ctrlListView.TabIndex = 5;
            this.ctrlListView.UseCompatibleStateImageBehavior = false;
            this.ctrlListView.View = System.Windows.Forms.View.Details;
            // 
            // ctrlImageList
            // 
            this.ctrlImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ctrlImageList.ImageStream")));
            this.ctrlImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.ctrlImageList.Images.SetKeyName(0, "undefined_16.png");
            this.ctrlImageList.Images.SetKeyName(1, "run_16.png");
            this.ctrlImageList.Images.SetKeyName(2, "ok_16.png");
            this.ctrlImageList.Images.SetKeyName(3, "warning_16.png");
            this.ctrlImageList.Images.SetKeyName(4, "error_16.png");
            this.ctrlImageList.Images.SetKeyName(5, "question_16.png");
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lblOverallProgress);
            this.pnlBottom.Controls.Add(this.ctrlProgressBarOpt);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 488);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(850, 50);
            this.pnlBottom.TabIndex = 6;
            // 
            // lblOverallProgress
            // 
            this.lblOverallProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOverallProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOverallProgress.Location = new System.Drawing.Point(10, 3);
            this.lblOverallProgress.Name = "lblOverallProgress";
            this.lblOverallProgress.Size = new System.Drawing.Size(830, 13);
            this.lblOverallProgress.TabIndex = 2;
            this.lblOverallProgress.Text = "Overall Progress";
            // 
            // ctrlProgressBarOpt
            // 
            this.ctrlProgressBarOpt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlProgressBarOpt.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ctrlProgressBarOpt.Location = new System.Drawing.Point(10, 19);
            this.ctrlProgressBarOpt.Maximum = 100;
            this.ctrlProgressBarOpt.Minimum = 0;
            this.ctrlProgressBarOpt.Name = "ctrlProgressBarOpt";
            this.ctrlProgressBarOpt.ProgressBarColor = System.Drawing.Color.DodgerBlue;
            this.ctrlProgressBarOpt.Size = new System.Drawing.Size(830, 22);
            this.ctrlProgressBarOpt.TabIndex = 1;
            this.ctrlProgressBarOpt.Value = 0;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.lblTitle);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(850, 22);
            this.panelTop.TabIndex = 7;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Location = new System.Drawing.Point(10, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(830, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "System Verification";
            // 
            // pnlMiddle
            // 
            this.pnlMiddle.Controls.Add(this.ctrlListView);
            this.pnlMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMiddle.Location = new System.Drawing.Point(0, 22);
            this.pnlMiddle.Name = "pnlMiddle";
            this.pnlMiddle.Size = new System.Drawing.Size(850, 466);
            this.pnlMiddle.TabIndex = 8;
            // 
            // pnlResult
            // 
            this.pnlResult.Controls.Add(this.lblResult);
            this.pnlResult.Controls.Add(this.pngResult);
            this.pnlResult.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlResult.Location = new System.Drawing.Point(0, 538);
            this.pnlResult.Name = "pnlResult";
            this.pnlResult.Size = new System.Drawing.Size(850, 44);
            this.pnlResult.TabIndex = 9;
            this.pnlResult.Visible = false;
            // 
            // lblResult
            // 
            this.lblResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResult.Location = new System.Drawing.Point(49, 3);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(791, 32);
            this.lblResult.TabIndex = 1;
            this.lblResult.Text = "Verification successful";
            this.lblResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pngResult
            // 
            this.pngResult.Image = ((System.Drawing.Image)(resources.GetObject("pngResult.Image")));
            this.pngResult.Location = new System.Drawing.Point(10, 3);
            this.pngResult.Name = "pngResult";
            this.pngResult.Size = new System.Drawing.Size(32, 32);
            this.pngResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pngResult.TabIndex = 0;
            this.pngResult.TabStop = false;
            // 
            // SystemCheckViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMiddle);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.lblCanceled);
            this.Controls.Add(this.pnlResult);
            this.DoubleBuffered = true;
            this.Name = "SystemCheckViewCtrl";
            this.Size = new System.Drawing.Size(850, 582);
            this.Load += new System.EventHandler(this.SystemCheckViewCtrl_Load);
            this.pnlBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.pnlMiddle.ResumeLayout(false);
            this.pnlResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pngResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
