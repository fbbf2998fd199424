// Stand-in for the FastColoredTextBox editor control, which no registry here serves. It holds only
// the members that CodeBox and MainForm use: the text is painted line by line and scrolls, and
// DoAutoIndent re-indents by brace depth; colours, bracket marking, folding and syntax colouring
// belong to the real renderer and are plain properties here, not drawn.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
    public enum Language
    {
        Custom,
        CSharp
    }

    public class Style
    {
    }

    public class MarkerStyle : Style
    {
        /// <summary>
        /// The marker is drawn by the real renderer only.
        /// </summary>
        public MarkerStyle(Brush backgroundBrush)
        {
        }
    }

    /// <summary>
    /// A position in the text: char index within a line, and line index.
    /// </summary>
    public struct Place
    {
        public int iChar;
        public int iLine;

        public static readonly Place Empty = new Place(0, 0);

        public Place(int iChar, int iLine)
        {
            this.iChar = iChar;
            this.iLine = iLine;
        }
    }

    public class Range
    {
        public Range(FastColoredTextBox tb, Place start, Place end)
        {
            Start = start;
            End = end;
        }

        public Place Start { get; private set; }
        public Place End { get; private set; }

        /// <summary>
        /// Folding is drawn by the real renderer; the stand-in shows no folding markers.
        /// </summary>
        public void SetFoldingMarkers(string startFoldingPattern, string finishFoldingPattern)
        {
        }
    }

    public class FastColoredTextBox : UserControl
    {
        private string[] _lines = new string[] { string.Empty };

        public FastColoredTextBox()
        {
            AutoScroll = true;
            DoubleBuffered = true;
            Selection = new Range(this, Place.Empty, Place.Empty);
        }

        public override string Text
        {
            get { return string.Join("\n", _lines); }
            set
            {
                _lines = (value ?? string.Empty).Replace("\r\n", "\n").Split('\n');
                Selection = new Range(this, Place.Empty, Place.Empty);
                UpdateScrollSize();
            }
        }

        public bool ReadOnly { get; set; }
        public Language Language { get; set; }
        public Style BracketsStyle { get; set; }
        public char LeftBracket { get; set; }
        public char RightBracket { get; set; }
        public int LeftPadding { get; set; }
        public Padding Paddings { get; set; }
        public Brush BackBrush { get; set; }
        public Color DisabledColor { get; set; }
        public bool HighlightFoldingIndicator { get; set; }
        public Color IndentBackColor { get; set; }
        public Color SelectionColor { get; set; }
        public Color ServiceLinesColor { get; set; }
        public bool ShowLineNumbers { get; set; }

        public Range Selection { get; set; }

        /// <summary>
        /// The whole text.
        /// </summary>
        public Range Range
        {
            get { return new Range(this, Place.Empty, new Place(_lines[_lines.Length - 1].Length, _lines.Length - 1)); }
        }

        public void SelectAll()
        {
            Selection = Range;
        }

        /// <summary>
        /// Re-indents the selected lines by brace depth: each '{' opens a level, each '}' closes
        /// one, and a line that starts with '}' already stands at the closed level.
        /// </summary>
        public void DoAutoIndent()
        {
            int depth = 0;
            for (int i = Selection.Start.iLine; i <= Selection.End.iLine; i++)
            {
                string line = _lines[i].Trim();
                int level = line.StartsWith("}") ? depth - 1 : depth;
                _lines[i] = line.Length == 0 ? line : new string(' ', Math.Max(level, 0) * 4) + line;

                foreach (char c in line)
                {
                    if (c == '{') depth++;
                    else if (c == '}') depth--;
                }
            }
            UpdateScrollSize();
        }

        private void UpdateScrollSize()
        {
            int width = 0;
            foreach (string line in _lines)
            {
                width = Math.Max(width, TextRenderer.MeasureText(line, Font).Width);
            }
            AutoScrollMinSize = new Size(LeftPadding + width, _lines.Length * Font.Height);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Point origin = AutoScrollPosition;
            for (int i = 0; i < _lines.Length; i++)
            {
                TextRenderer.DrawText(e.Graphics, _lines[i], Font,
                    new Point(origin.X + LeftPadding, origin.Y + i * Font.Height), ForeColor, TextFormatFlags.NoPrefix);
            }
        }
    }
}
