/*
 * A FastColoredTextBox subclass that marks matched brackets with a translucent blue brush and can
 * re-indent its whole text, then leave no selection behind.
 */
using System;
using System.Drawing;
using FastColoredTextBoxNS;
using System.Windows.Forms;

namespace DevBoxClient.GUI
{
    public class CodeBox : FastColoredTextBox   
    {
        #region Constructors and MarkInitializer

        public CodeBox()
        {
            // Alpha 50 of 255 keeps the bracket marker mostly transparent, so the bracket under it
            // stays readable.
            Color blueFormColor = Color.FromArgb(50, 51, 153, 255);
            BracketsStyle = new MarkerStyle(new SolidBrush(blueFormColor));
        }

        #endregion

        #region Public and Protected Methods

       

        public void FormatLines()
        {
            // Selecting everything first makes DoAutoIndent re-indent every line rather than only
            // the current selection.
            SelectAll();
            DoAutoIndent();

            // Collapsing the selection to the start keeps the whole text from staying highlighted
            // after the indent pass.
            Selection = new Range(this, Place.Empty, Place.Empty);
            Range.SetFoldingMarkers(string.Empty, string.Empty);
        }

        #endregion Public and Protected Methods

        #region System Generated

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CodeBox
            // 
            this.AutoScrollMinSize = new System.Drawing.Size(29, 18);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "CodeBox";
            this.Size = new System.Drawing.Size(502, 430);
            this.ResumeLayout(false);
        }

        #endregion System Generated
    }
}
