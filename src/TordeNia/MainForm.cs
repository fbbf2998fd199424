/*
 * The main window pairs a delayed search box, an exclude-events checkbox and a read-only code
 * viewer with a FunctionManager. Loading settings starts a scan of the configured repository, or
 * of a default projects folder when none is set. The manager's start and stop events retitle the
 * window through Invoke, and the stop handler also refreshes the autocomplete names and reruns the
 * search. Searches run after a typing pause, when the checkbox changes and after each scan, and
 * show nothing while a scan runs.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using FastColoredTextBoxNS;
using DevBoxClient.GUI;
using TordeNia.Properties;
using System.Reflection;


namespace TordeNia
{
    public class MainForm : Form
    {
        #region Variable Declaration

        /// <summary>
        /// Set in OnClosing so manager events arriving after closing begins skip their Invoke calls
        /// on the closing form.
        /// </summary>
        private bool _closing = false;
        private CodeBox codeBox;
        private DelayedTextBox txtSearchTerm;
        private Button btnExit;
        private Button btnSettings;
        private CheckBox chkExcludeEvents;
        private FunctionManager _funcManager = new FunctionManager();     
        private IContainer components = null;
        #endregion Variable Declaration

        #region Constructor

        /// <summary>
        /// Events are hooked before the controls exist, the window handle is created so the
        /// handlers can Invoke, and settings load last, so a scan started by
        /// LoadSettingsAndDefaults finds its handlers in place.
        /// </summary>
        public MainForm()
        {                        
            SetEvents();

            InitializeComponent();
            CreateHandle();
                        
            LoadSettingsAndDefaults();                     
        }
        #endregion Constructor

        #region Event Methods       

        /// <summary>
        /// The viewer is cleared when a scan is running, when no results exist, or when the term is
        /// blank after trimming; otherwise matches replace its text and FormatLines re-indents
        /// them.
        /// </summary>
        private void Search()
        {
            // Ensure we don't search if we're indexing.
            if (!_funcManager.Working && _funcManager.HasFunctions)
            {
                if (txtSearchTerm.Text.Trim().Length > 0)
                {
                    codeBox.Text = _funcManager.GetFunctionsFromSearchTerm(txtSearchTerm.Text,chkExcludeEvents.Checked);
                    codeBox.FormatLines();
                }
                else
                {
                    codeBox.Text = string.Empty;
                }
            }
            else
            {
                codeBox.Text = string.Empty;
            }
        }
        
        private void SetEvents()
        {
            _funcManager.CachingStarted += (o,s)=> 
            {
                if (_closing) return;
                
                // Invoke blocks the worker thread until the title is set on the UI thread.
                MethodInvoker mi = new MethodInvoker(()=>
                {
                    this.Text = Application.ProductName + " - Working...";
                });
                this.Invoke(mi);                               
            };

            _funcManager.CachingStopped += (o,s)=> 
            {
                if (_closing) return;
                
                MethodInvoker mi = new MethodInvoker(()=>
                {
                    // Stays 0 when the scan found nothing, for example when a repository holds
                    // only excluded files.
                    int functionCount = 0;

                    if (_funcManager.HasFunctions)
                    {
                        functionCount = _funcManager.Functions.Length;
                    }

                    this.Text = string.Format("{0} - {1} Functions In Total", Application.ProductName, functionCount);                                            
                    txtSearchTerm.AutoCompleteCustomSource = Function.GetFunctionNames(_funcManager.Functions);

                    // Reruns the current term against the new results, including a term restored
                    // from settings at startup.
                    Search();                    
                });
                this.Invoke(mi);                               

            };

        }

        private void LoadSettingsAndDefaults()
        {            
            chkExcludeEvents.Checked = Settings.Default.ExcludeEvents;
            txtSearchTerm.AutoCompleteMode = Settings.Default.TextBoxAutoCompleteMode;
            txtSearchTerm.Delay = Settings.Default.UpdateDelay;

            // An empty setting falls back to the first default projects folder that exists; if
            // none exists it stays empty and no scan starts.
            if (Settings.Default.Repository.Length == 0)
            {
                Settings.Default.Repository = GetProjectsPath();                
            }
            
            // Setting Text starts DelayedTextBox's timer, so restoring the last term schedules a
            // search.
            txtSearchTerm.Text = Settings.Default.LastSearchTerm;

            if (Settings.Default.Repository.Length > 0)
            {
                _funcManager.CacheAll();
            }
        }

        private static string GetProjectsPath()
        {                      
            string dir08 = GetVSSearchPath("2008");
            string dir10 = GetVSSearchPath("2010");
            string dir12 = GetVSSearchPath("2012");

            // Checked newest first, so when all three folders exist the last version string wins.
            if (Directory.Exists(dir12))
            {
                return dir12;
            }
            else if (Directory.Exists(dir10))
            {
                return dir10;
            }
            else if (Directory.Exists(dir08))
            {
                return dir08;
            }
     
            return string.Empty;
        }

        private static string GetVSSearchPath(string version)
        {            
            Environment.SpecialFolder folder = Environment.SpecialFolder.MyDocuments;
            string path = Environment.GetFolderPath(folder);
            // Appends a fixed subfolder built from the version string; the resulting path ends
            // with a separator.
            path += @"\Visual Studio "+version+@"\Projects\";
            return path;
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            using(SettingsDialog dialog = new SettingsDialog())
            {
                // Delay and autocomplete mode are reapplied whatever the dialog returned; a rescan
                // starts only when the dialog reports NeedsCaching.
                dialog.ShowDialog();                
                
                txtSearchTerm.Delay = Settings.Default.UpdateDelay;
                txtSearchTerm.AutoCompleteMode = Settings.Default.TextBoxAutoCompleteMode;

                if (dialog.NeedsCaching)
                {
                    _funcManager.CacheAll();
                }
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Set before StopWorking so events raised while the scan winds down leave the form
            // alone.
            _closing = true;
            _funcManager.StopWorking();

            // Saved so LoadSettingsAndDefaults can restore the term on the next start.
            Settings.Default.LastSearchTerm = txtSearchTerm.Text;
            Settings.Default.Save();

            base.OnClosing(e);
        }


        private void txtSearchTerm_TextChangedDelayed(object sender, EventArgs e)
        {
            Search();
        }

        private void chkExcludeEvents_CheckedChanged(object sender, EventArgs e)
        {
            // Written to settings at once, but settings reach disk only in OnClosing.
            Settings.Default.ExcludeEvents = chkExcludeEvents.Checked;
            Search();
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.btnExit = new System.Windows.Forms.Button();
            this.btnSettings = new System.Windows.Forms.Button();
            this.chkExcludeEvents = new System.Windows.Forms.CheckBox();
            this.txtSearchTerm = new TordeNia.DelayedTextBox();
            this.codeBox = new DevBoxClient.GUI.CodeBox();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.BackColor = System.Drawing.SystemColors.MenuBar;
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Location = new System.Drawing.Point(807, 411);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(95, 23);
            this.btnExit.TabIndex = 4;
            this.btnExit.Text = "E&xit";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSettings.BackColor = System.Drawing.SystemColors.MenuBar;
            this.btnSettings.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSettings.Location = new System.Drawing.Point(15, 411);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(95, 23);
            this.btnSettings.TabIndex = 5;
            this.btnSettings.Text = "&Settings";
            this.btnSettings.UseVisualStyleBackColor = false;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // chkExcludeEvents
            // 
            this.chkExcludeEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkExcludeEvents.AutoSize = true;
            this.chkExcludeEvents.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkExcludeEvents.Location = new System.Drawing.Point(116, 413);
            this.chkExcludeEvents.Name = "chkExcludeEvents";
            this.chkExcludeEvents.Size = new System.Drawing.Size(119, 20);
            this.chkExcludeEvents.TabIndex = 6;
            this.chkExcludeEvents.Text = "&Exclude Events";
            this.chkExcludeEvents.UseVisualStyleBackColor = true;
            this.chkExcludeEvents.CheckedChanged += new System.EventHandler(this.chkExcludeEvents_CheckedChanged);
            // 
            // txtSearchTerm
            // 
            this.txtSearchTerm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearchTerm.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.txtSearchTerm.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtSearchTerm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSearchTerm.Delay = 300;
            this.txtSearchTerm.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSearchTerm.Location = new System.Drawing.Point(15, 12);
            this.txtSearchTerm.Name = "txtSearchTerm";
            this.txtSearchTerm.Size = new System.Drawing.Size(887, 26);
            this.txtSearchTerm.TabIndex = 0;
            this.txtSearchTerm.TextChangedDelayed += new System.EventHandler(this.txtSearchTerm_TextChangedDelayed);
            // 
            // codeBox
            // 
            this.codeBox.AllowDrop = true;
            this.codeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.codeBox.AutoScrollMinSize = new System.Drawing.Size(32, 19);
            this.codeBox.BackBrush = null;
            this.codeBox.BackColor = System.Drawing.Color.Gainsboro;
            this.codeBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.codeBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.codeBox.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.codeBox.Font = new System.Drawing.Font("Consolas", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.codeBox.HighlightFoldingIndicator = false;
            this.codeBox.IndentBackColor = System.Drawing.Color.Gainsboro;
            this.codeBox.Language = FastColoredTextBoxNS.Language.CSharp;
            this.codeBox.LeftBracket = '(';
            this.codeBox.LeftPadding = 30;
            this.codeBox.Location = new System.Drawing.Point(15, 47);
            this.codeBox.Margin = new System.Windows.Forms.Padding(6);
            this.codeBox.Name = "codeBox";
            this.codeBox.Paddings = new System.Windows.Forms.Padding(0);
            this.codeBox.ReadOnly = true;
            this.codeBox.RightBracket = ')';
            this.codeBox.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.codeBox.ServiceLinesColor = System.Drawing.Color.Gainsboro;
            this.codeBox.ShowLineNumbers = false;
            this.codeBox.Size = new System.Drawing.Size(887, 355);
            this.codeBox.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(917, 446);
            this.Controls.Add(this.chkExcludeEvents);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.txtSearchTerm);
            this.Controls.Add(this.codeBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(375, 279);
            this.Name = "MainForm";
            this.Text = "QUASALOR Function Finder";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
