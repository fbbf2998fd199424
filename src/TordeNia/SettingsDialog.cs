/*
 * Shows a fixed-size dialog loaded from Settings.Default, with a text box, two number boxes, two
 * drop-down lists and a check box. The constructor fills both drop-downs from their enums before
 * it sets the selections, because a selection can only point at an item already in the list. On
 * OK, the handler first compares the repository, duplicate filter and comment option with the
 * stored values to set NeedsCaching, then copies every control back. Controls are looked up by
 * Name in the tests, so renaming one breaks them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TordeNia.Properties;

namespace TordeNia
{
    /// <summary>
    /// Edits the settings that MainForm has no control for; OK writes them to Settings.Default,
    /// Cancel leaves them as they were.
    /// </summary>
    public class SettingsDialog : Form
    {
        #region Variable Declaration

        private Label lblRepository;
        private TextBox txtRepository;
        private Label lblUpdateDelay;
        private NumericUpDown numUpdateDelay;
        private Label lblAutoCompleteMode;
        private ComboBox cboAutoCompleteMode;
        private Label lblMaxDisplayedResults;
        private NumericUpDown numMaxDisplayedResults;
        private Label lblFunctionFilter;
        private ComboBox cboFunctionFilter;
        private CheckBox chkIncludeComments;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Stays null because nothing is added to it; Dispose checks for that.
        /// </summary>
        private IContainer components = null;
        #endregion Variable Declaration

        #region Properties

        /// <summary>
        /// True after OK when a setting that changes what a scan finds was changed.
        /// </summary>
        public bool NeedsCaching { get; private set; }
        #endregion Properties

        #region Constructor

        public SettingsDialog()
        {
            InitializeComponent();

            // The items are the boxed enum values rather than strings, so SelectedItem can be set
            // from the setting and cast back.
            foreach (object mode in Enum.GetValues(typeof(AutoCompleteMode)))
            {
                cboAutoCompleteMode.Items.Add(mode);
            }
            // Listed in the enum's order, so the selected index is the FunctionFilterIndex setting.
            cboFunctionFilter.Items.AddRange(Enum.GetNames(typeof(FunctionFilterType)));

            txtRepository.Text = Settings.Default.Repository;
            // Setting Value outside the 1 to 10000 range fixed in InitializeComponent throws
            // ArgumentOutOfRangeException, so a stored value must stay in range.
            numUpdateDelay.Value = Settings.Default.UpdateDelay;
            // Matched by Equals against the boxed items; a value not in the list leaves nothing
            // selected.
            cboAutoCompleteMode.SelectedItem = Settings.Default.TextBoxAutoCompleteMode;
            numMaxDisplayedResults.Value = Settings.Default.MaxDisplayedResults;
            // With three items listed, an index above 2 or below -1 throws
            // ArgumentOutOfRangeException.
            cboFunctionFilter.SelectedIndex = Settings.Default.FunctionFilterIndex;
            chkIncludeComments.Checked = Settings.Default.IncudeComments;
        }
        #endregion Constructor

        #region Event Methods

        /// <summary>
        /// btnOK is both the AcceptButton and a button with DialogResult OK, so Enter and a click
        /// both land here, and a modal dialog then closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The comparison must come before the writes below, or every compare would be equal.
            // Delay, auto-complete mode and result limit are not compared, so a change of only the
            // delay from 300 to 800 gives false.
            NeedsCaching = txtRepository.Text != Settings.Default.Repository
                || cboFunctionFilter.SelectedIndex != Settings.Default.FunctionFilterIndex
                || chkIncludeComments.Checked != Settings.Default.IncudeComments;

            Settings.Default.Repository = txtRepository.Text;
            Settings.Default.UpdateDelay = (int)numUpdateDelay.Value;
            // Casts back the boxed item that the constructor added.
            Settings.Default.TextBoxAutoCompleteMode = (AutoCompleteMode)cboAutoCompleteMode.SelectedItem;
            Settings.Default.MaxDisplayedResults = (int)numMaxDisplayedResults.Value;
            // Stored in FunctionFilterType order: 0 ByName, 1 ByCode, 2 None.
            Settings.Default.FunctionFilterIndex = cboFunctionFilter.SelectedIndex;
            Settings.Default.IncudeComments = chkIncludeComments.Checked;
        }
        #endregion Event Methods

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DropDownList style lets only listed items be picked, and both number boxes are limited
        /// to 1 to 10000.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblRepository = new System.Windows.Forms.Label();
            this.txtRepository = new System.Windows.Forms.TextBox();
            this.lblUpdateDelay = new System.Windows.Forms.Label();
            this.numUpdateDelay = new System.Windows.Forms.NumericUpDown();
            this.lblAutoCompleteMode = new System.Windows.Forms.Label();
            this.cboAutoCompleteMode = new System.Windows.Forms.ComboBox();
            this.lblMaxDisplayedResults = new System.Windows.Forms.Label();
            this.numMaxDisplayedResults = new System.Windows.Forms.NumericUpDown();
            this.lblFunctionFilter = new System.Windows.Forms.Label();
            this.cboFunctionFilter = new System.Windows.Forms.ComboBox();
            this.chkIncludeComments = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxDisplayedResults)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRepository
            // 
            this.lblRepository.AutoSize = true;
            this.lblRepository.Location = new System.Drawing.Point(12, 15);
            this.lblRepository.Name = "lblRepository";
            this.lblRepository.Text = "&Repository:";
            // 
            // txtRepository
            // 
            this.txtRepository.Location = new System.Drawing.Point(160, 12);
            this.txtRepository.Name = "txtRepository";
            this.txtRepository.Size = new System.Drawing.Size(300, 20);
            this.txtRepository.TabIndex = 0;
            // 
            // lblUpdateDelay
            // 
            this.lblUpdateDelay.AutoSize = true;
            this.lblUpdateDelay.Location = new System.Drawing.Point(12, 41);
            this.lblUpdateDelay.Name = "lblUpdateDelay";
            this.lblUpdateDelay.Text = "Search de&lay (ms):";
            // 
            // numUpdateDelay
            // 
            this.numUpdateDelay.Location = new System.Drawing.Point(160, 38);
            this.numUpdateDelay.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numUpdateDelay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numUpdateDelay.Name = "numUpdateDelay";
            this.numUpdateDelay.Size = new System.Drawing.Size(120, 20);
            this.numUpdateDelay.TabIndex = 1;
            // 
            // lblAutoCompleteMode
            // 
            this.lblAutoCompleteMode.AutoSize = true;
            this.lblAutoCompleteMode.Location = new System.Drawing.Point(12, 67);
            this.lblAutoCompleteMode.Name = "lblAutoCompleteMode";
            this.lblAutoCompleteMode.Text = "&AutoComplete mode:";
            // 
            // cboAutoCompleteMode
            // 
            this.cboAutoCompleteMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAutoCompleteMode.Location = new System.Drawing.Point(160, 64);
            this.cboAutoCompleteMode.Name = "cboAutoCompleteMode";
            this.cboAutoCompleteMode.Size = new System.Drawing.Size(120, 21);
            this.cboAutoCompleteMode.TabIndex = 2;
            // 
            // lblMaxDisplayedResults
            // 
            this.lblMaxDisplayedResults.AutoSize = true;
            this.lblMaxDisplayedResults.Location = new System.Drawing.Point(12, 94);
            this.lblMaxDisplayedResults.Name = "lblMaxDisplayedResults";
            this.lblMaxDisplayedResults.Text = "&Max displayed results:";
            // 
            // numMaxDisplayedResults
            // 
            this.numMaxDisplayedResults.Location = new System.Drawing.Point(160, 91);
            this.numMaxDisplayedResults.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numMaxDisplayedResults.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMaxDisplayedResults.Name = "numMaxDisplayedResults";
            this.numMaxDisplayedResults.Size = new System.Drawing.Size(120, 20);
            this.numMaxDisplayedResults.TabIndex = 3;
            // 
            // lblFunctionFilter
            // 
            this.lblFunctionFilter.AutoSize = true;
            this.lblFunctionFilter.Location = new System.Drawing.Point(12, 120);
            this.lblFunctionFilter.Name = "lblFunctionFilter";
            this.lblFunctionFilter.Text = "Drop &duplicates:";
            // 
            // cboFunctionFilter
            // 
            this.cboFunctionFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFunctionFilter.Location = new System.Drawing.Point(160, 117);
            this.cboFunctionFilter.Name = "cboFunctionFilter";
            this.cboFunctionFilter.Size = new System.Drawing.Size(120, 21);
            this.cboFunctionFilter.TabIndex = 4;
            // 
            // chkIncludeComments
            // 
            this.chkIncludeComments.AutoSize = true;
            this.chkIncludeComments.Location = new System.Drawing.Point(160, 144);
            this.chkIncludeComments.Name = "chkIncludeComments";
            this.chkIncludeComments.TabIndex = 5;
            this.chkIncludeComments.Text = "&Include comments";
            this.chkIncludeComments.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(284, 175);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(375, 175);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            // 
            // SettingsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(474, 210);
            this.Controls.Add(this.lblRepository);
            this.Controls.Add(this.txtRepository);
            this.Controls.Add(this.lblUpdateDelay);
            this.Controls.Add(this.numUpdateDelay);
            this.Controls.Add(this.lblAutoCompleteMode);
            this.Controls.Add(this.cboAutoCompleteMode);
            this.Controls.Add(this.lblMaxDisplayedResults);
            this.Controls.Add(this.numMaxDisplayedResults);
            this.Controls.Add(this.lblFunctionFilter);
            this.Controls.Add(this.cboFunctionFilter);
            this.Controls.Add(this.chkIncludeComments);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxDisplayedResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
