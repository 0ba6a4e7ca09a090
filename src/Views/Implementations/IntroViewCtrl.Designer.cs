namespace Elroto.Tools.SystemCheck.Views.Implementations
{
    partial class IntroViewCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cbLanguageSelector = new System.Windows.Forms.ComboBox();
            this.txtEULA = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblLanguage
            // 
            this.lblLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLanguage.AutoEllipsis = true;
            this.lblLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLanguage.Location = new System.Drawing.Point(10, 9);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLanguage.Size = new System.Drawing.Size(631, 13);
            this.lblLanguage.TabIndex = 3;
            this.lblLanguage.Text = "Language";
            this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbLanguageSelector
            // 
            this.cbLanguageSelector.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLanguageSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguageSelector.FormattingEnabled = true;
            this.cbLanguageSelector.Location = new System.Drawing.Point(647, 6);
            this.cbLanguageSelector.Name = "cbLanguageSelector";
            this.cbLanguageSelector.Size = new System.Drawing.Size(193, 21);
            this.cbLanguageSelector.TabIndex = 1;
            this.cbLanguageSelector.SelectedIndexChanged += new System.EventHandler(this.cbLanguageSelector_SelectedIndexChanged);
            // 
            // txtEULA
            // 
            this.txtEULA.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEULA.BackColor = System.Drawing.Color.White;
            this.txtEULA.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEULA.Location = new System.Drawing.Point(10, 43);
            this.txtEULA.Multiline = true;
            this.txtEULA.Name = "txtEULA";
            this.txtEULA.ReadOnly = true;
            this.txtEULA.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtEULA.Size = new System.Drawing.Size(830, 335);
            this.txtEULA.TabIndex = 5;
            this.txtEULA.TabStop = false;
            // 
            // IntroViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.txtEULA);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.cbLanguageSelector);
            this.Name = "IntroViewCtrl";
            this.Size = new System.Drawing.Size(850, 381);
            this.Load += new System.EventHandler(this.IntroViewCtrl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox cbLanguageSelector;
        private System.Windows.Forms.TextBox txtEULA;
    }
}
