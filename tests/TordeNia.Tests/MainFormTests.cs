/*
 * Drives MainForm end to end against a temporary repository holding one C# file with three
 * methods. One of the methods is unevenly indented and one is named like an event handler. Each
 * test waits for the title to report the function count, then reads the code box and check box
 * through their control names. Settings.Default carries the search term and options between each
 * test and the form.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TordeNia.Properties;
using Xunit;

namespace TordeNia.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Area's body is indented unevenly, so the first test can check that the shown copy comes
        /// out at four spaces per brace level.
        /// </summary>
        private const string Shapes = @"namespace Sample
{
    class Shapes
    {
            public int Area(int w, int h)
    {
    return w * h;
            }

        private void btnDraw_Click(object sender, EventArgs e)
        {
            Draw();
        }

        internal void Draw()
        {
        }
    }
}
";

        private static int WaitForCount(Form form)
        {
            Match count = null;
            // Captures the digits before " Functions In Total" at the end of the title; for Shapes
            // the title ends in " - 3 Functions In Total".
            Helpers.PumpUntil(() => (count = Regex.Match(form.Text, @" - (\d+) Functions In Total$")).Success);
            return int.Parse(count.Groups[1].Value);
        }

        [Fact]
        public void StartScansRepositoryAndShowsMatchingMethodReindented()
        {
            Helpers.NewRepository("Shapes.cs", Shapes);
            // "are" has to find Area despite its capital A, and must not find either Draw method.
            Settings.Default.LastSearchTerm = "are";

            using (MainForm form = new MainForm())
            {
                form.Show();
                Assert.Equal(3, WaitForCount(form));

                string shown = form.Controls["codeBox"].Text;
                Assert.Contains("public int Area(int w, int h)\n{\n    return w * h;\n}", shown);
                Assert.DoesNotContain("Draw", shown);
            }
        }

        [Fact]
        public void ExcludeEventsStoresTheSettingAndDropsShownEventHandlers()
        {
            Helpers.NewRepository("Shapes.cs", Shapes);
            // "draw" matches both btnDraw_Click and Draw; ticking the box must hide only
            // btnDraw_Click, the one with (object sender, EventArgs e).
            Settings.Default.LastSearchTerm = "draw";

            using (MainForm form = new MainForm())
            {
                form.Show();
                WaitForCount(form);
                Assert.Contains("btnDraw_Click", form.Controls["codeBox"].Text);

                ((CheckBox)form.Controls["chkExcludeEvents"]).Checked = true;

                Assert.True(Settings.Default.ExcludeEvents);
                Assert.DoesNotContain("btnDraw_Click", form.Controls["codeBox"].Text);
                Assert.Contains("internal void Draw()", form.Controls["codeBox"].Text);
            }
        }

        [Fact]
        public void ClosingSavesTheSearchTermAndTheNextStartPutsItBack()
        {
            Helpers.NewRepository("Shapes.cs", Shapes);

            using (MainForm form = new MainForm())
            {
                form.Show();
                WaitForCount(form);
                form.Controls["txtSearchTerm"].Text = "area";
                // Close runs the form's closing code, which stores the search term, before the
                // using block disposes the form.
                form.Close();
            }
            Assert.Equal("area", Settings.Default.LastSearchTerm);

            using (MainForm form = new MainForm())
            {
                form.Show();
                WaitForCount(form);
                Assert.Equal("area", form.Controls["txtSearchTerm"].Text);
                form.Close();
            }
        }
    }
}
