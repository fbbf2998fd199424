/*
 * Checks that DelayedTextBox folds quick edits into a single TextChangedDelayed event. It changes
 * the text every 100 ms, inside a 300 ms delay, while pumping messages so the box's events can
 * run.
 */
using System;
using System.Threading;
using Xunit;

namespace TordeNia.Tests
{
    public class DelayedTextBoxTests
    {
        private static void PumpFor(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            Helpers.PumpUntil(() => DateTime.Now >= end);
        }

        [Fact]
        public void ChangesInsideTheDelayRaiseOneEventAfterThePause()
        {
            using (DelayedTextBox box = new DelayedTextBox())
            {
                box.Delay = 300;
                int raised = 0;
                box.TextChangedDelayed += (s, e) => raised++;

                box.Text = "a";
                PumpFor(100);
                box.Text = "ab";
                PumpFor(100);
                box.Text = "abc";
                PumpFor(100);
                Assert.Equal(0, raised);

                // 600 ms after the last change is well past the 300 ms delay, leaving slack for a
                // slow machine.
                PumpFor(600);
                Assert.Equal(1, raised);
            }
        }
    }
}
