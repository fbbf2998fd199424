/*
 * Walks one set of settings through three dialogs in a row: OK with a new repository, OK with only
 * a new delay, and Cancel with changes. Each dialog is shown modelessly, so a button click runs
 * its handler without blocking. Each new dialog reads what the previous one wrote.
 */
using System.Windows.Forms;
using TordeNia.Properties;
using Xunit;

namespace TordeNia.Tests
{
    public class SettingsDialogTests
    {
        private static SettingsDialog Open()
        {
            SettingsDialog dialog = new SettingsDialog();
            dialog.Show();
            return dialog;
        }

        private static void Click(Form dialog, string button)
        {
            ((Button)dialog.Controls[button]).PerformClick();
        }

        [Fact]
        public void OkWritesSettingsAndTellsWhetherToRescanAndCancelLeavesThem()
        {
            // Starts from the defaults, an empty repository with comments off, so each later
            // assertion has a known prior value.
            Settings.Default.Reset();

            using (SettingsDialog dialog = Open())
            {
                dialog.Controls["txtRepository"].Text = "/elsewhere";
                Click(dialog, "btnOK");
                Assert.Equal("/elsewhere", Settings.Default.Repository);
                Assert.True(dialog.NeedsCaching);
            }

            using (SettingsDialog dialog = Open())
            {
                Assert.Equal("/elsewhere", dialog.Controls["txtRepository"].Text);
                ((NumericUpDown)dialog.Controls["numUpdateDelay"]).Value = 800;
                Click(dialog, "btnOK");
                Assert.Equal(800, Settings.Default.UpdateDelay);
                // The delay is not one of the compared settings, so NeedsCaching is false even
                // though a value changed.
                Assert.False(dialog.NeedsCaching);
            }

            using (SettingsDialog dialog = Open())
            {
                dialog.Controls["txtRepository"].Text = "/other";
                ((CheckBox)dialog.Controls["chkIncludeComments"]).Checked = true;
                Click(dialog, "btnCancel");
                Assert.Equal("/elsewhere", Settings.Default.Repository);
                Assert.False(Settings.Default.IncudeComments);
            }
        }
    }
}
