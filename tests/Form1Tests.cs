/*
 * Tests Form1 through its public controls and the taskbar window it controls. Each test gets a
 * fresh form and drives it by setting control values or clicking menu items. It then reads the
 * taskbar's extended style and alpha back through user32. Fades and auto-hide only advance while a
 * message loop runs, so PumpUntil runs one until the expected alpha appears. WhenModal catches
 * dialogs that would otherwise block the calling test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Taskbar_Opacity.Tests
{
    // Form1 as the program makes it, against the user32 stand-in (on Windows, the real user32).
    public class Form1Tests : IDisposable
    {
        [DllImport("user32")]
        private static extern bool GetLayeredWindowAttributes(IntPtr hWnd, out int crKey, out byte alpha, out int dwFlags);

        private readonly Form1 form = new Form1();

        /// <summary>
        /// xUnit builds a new instance for each test and calls this after it, so no form outlives
        /// its test.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
        }

        private static int Taskbar()
        {
            string className = "Shell_Traywnd", windowName = "";
            return Form1.FindWindow(ref className, ref windowName);
        }

        private static byte Alpha()
        {
            // The call must succeed, so each alpha check also proves the taskbar has layered
            // attributes set.
            Assert.True(GetLayeredWindowAttributes((IntPtr)Taskbar(), out _, out byte alpha, out _));
            return alpha;
        }

        // Runs the form's timers in a message loop until the condition holds, for at most ten seconds.
        private static void PumpUntil(Func<bool> condition)
        {
            // The stopwatch bounds the loop, so a condition that never holds fails the final
            // assertion instead of hanging the run.
            var clock = Stopwatch.StartNew();
            var loop = new ApplicationContext();
            using (var watch = new Timer { Interval = 1 })
            {
                watch.Tick += (s, e) =>
                {
                    if (condition() || clock.Elapsed > TimeSpan.FromSeconds(10))
                        loop.ExitThread();
                };
                watch.Start();
                // Blocks here and pumps messages, which lets the form's own timers tick, until the
                // watch timer calls ExitThread.
                Application.Run(loop);
            }
            // Checked again after the loop, so a loop that ended on timeout fails the test.
            Assert.True(condition());
        }

        // Does the action and hands the modal form it opens to onShown, which must close it.
        private static Form WhenModal(Action action, Action<Form> onShown)
        {
            Form shown = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The timer keeps firing inside the modal loop that action starts, so polling
                    // here finds the dialog while action is still blocked.
                    shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (shown == null)
                        return;
                    // Stopping before onShown keeps the same dialog from being handed over twice.
                    timer.Stop();
                    onShown(shown);
                };
                timer.Start();
                action();
            }
            // Stays null if action never opened a modal form.
            return shown;
        }

        private void Scroll(int value)
        {
            // Setting Value raises ValueChanged but not Scroll, so the protected OnScroll is
            // called by reflection to reach the form's scroll handling.
            form.TrackBar1.Value = value;
            typeof(TrackBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form.TrackBar1, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void StartShowsTheWindowAndTrayIconAndFindsTheTaskbar()
        {
            form.Show();

            Assert.Equal("Taskbar Opacity", form.Text);
            Assert.True(form.NotifyIcon1.Visible);
            Assert.NotNull(form.NotifyIcon1.Icon);
            Assert.NotEqual(0, Taskbar());
            // The form's private ptr field must hold the same handle the test finds.
            Assert.Equal(Taskbar(), typeof(Form1).GetField("ptr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
        }

        [Fact]
        public void SliderAddsTheLayeredBitToTheTaskbarStyleAndSetsItsAlpha()
        {
            Form1.SetWindowLong((IntPtr)Taskbar(), Form1.GWL.ExStyle, (Form1.WS_EX)0x88);

            Scroll(50);

            // Only the layered bit is added, and the bits written before stay set.
            Assert.Equal(0x88 | (int)Form1.WS_EX.Layered, Form1.GetWindowlong(Taskbar(), Form1.GWL.ExStyle));
            // 50% of 255 is 127.5, which comes out as 128.
            Assert.Equal(128, Alpha());
            Assert.Equal("Opacità = 50 %", form.Label1.Text);
        }

        [Fact]
        public void FadeTurnsAroundAtFullOpacityAndAtZeroAndStopsAtFullOpacity()
        {
            // The slider has not made the taskbar layered yet.
            Form1.SetWindowLong((IntPtr)Taskbar(), Form1.GWL.ExStyle, (Form1.WS_EX)0x88);

            form.CheckBox1.Checked = true;

            Assert.Equal("Attivata", form.CheckBox1.Text);
            Assert.False(form.TrackBar1.Enabled);
            // The fade first rises to full opacity on tmrTaskbar1, then hands over to tmrTaskbar2
            // to fall.
            PumpUntil(() => Alpha() == 255 && form.tmrTaskbar2.Enabled);
            // At 0 it turns around and tmrTaskbar1 takes over again.
            PumpUntil(() => Alpha() == 0 && form.tmrTaskbar1.Enabled);
            PumpUntil(() => Alpha() > 100);

            form.CheckBox1.Checked = false;

            Assert.Equal("Disattivata", form.CheckBox1.Text);
            Assert.True(form.TrackBar1.Enabled);
            Assert.False(form.tmrTaskbar1.Enabled || form.tmrTaskbar2.Enabled);
            // Unchecking stops both timers and restores full opacity wherever the fade was.
            Assert.Equal(255, Alpha());

            // Stopped midway, the fade starts again from 0: its first step is round(255 × 1 / 100).
            form.CheckBox1.Checked = true;
            PumpUntil(() => Alpha() != 255);
            Assert.Equal(3, Alpha());
        }

        [Fact]
        public void AnimationDurationSetsBothFadeTimers()
        {
            form.NumericUpDown1.Value = 40;

            Assert.Equal(40, form.tmrTaskbar1.Interval);
            Assert.Equal(40, form.tmrTaskbar2.Interval);
        }

        [Fact]
        public void AutoHideShowsTheTaskbarOnlyWhileThePointerIsInTheBottomBand()
        {
            // The slider has not made the taskbar layered yet.
            Form1.SetWindowLong((IntPtr)Taskbar(), Form1.GWL.ExStyle, (Form1.WS_EX)0x88);
            int bottom = Screen.PrimaryScreen.WorkingArea.Height;
            form.CheckBox2.Checked = true;

            Assert.Equal("Attivata", form.CheckBox2.Text);
            Assert.False(form.TrackBar1.Enabled);
            // At 12 pixels above the bottom of the working area the pointer is outside the band
            // and the taskbar hides. At 11 pixels it is inside and the taskbar shows.
            Cursor.Position = new Point(10, bottom - 12);
            PumpUntil(() => Alpha() == 0);
            Cursor.Position = new Point(10, bottom - 11);
            PumpUntil(() => Alpha() == 255);
            Cursor.Position = new Point(10, bottom - 12);
            PumpUntil(() => Alpha() == 0);

            form.CheckBox2.Checked = false;

            Assert.Equal("Disattivata", form.CheckBox2.Text);
            Assert.True(form.TrackBar1.Enabled);
            // Auto-hide runs on Timer1, which stops when the box is unchecked.
            Assert.False(form.Timer1.Enabled);
            Assert.Equal(255, Alpha());
        }

        [Fact]
        public void EachAnimationRefusesToStartWhileTheOtherRuns()
        {
            // Runs each animation against the other, in both orders.
            foreach (var (on, refused) in new[] { (form.CheckBox1, form.CheckBox2), (form.CheckBox2, form.CheckBox1) })
            {
                on.Checked = true;

                // The refusal appears as a modal box, which is closed so the test can carry on.
                Form box = WhenModal(() => refused.Checked = true, f => f.Close());

                Assert.Equal("Errore", box.Text);
                // The refused box is set back to unchecked and keeps its off label, while the
                // running animation stays on.
                Assert.False(refused.Checked);
                Assert.Equal("Disattivata", refused.Text);
                Assert.True(on.Checked);
                on.Checked = false;
            }
        }

        [Fact]
        public void InfoSuShowsTheAboutBoxModallyUntilOk()
        {
            // Close() after OK only ends a box that OK left open; it would give DialogResult Cancel.
            Form about = WhenModal(() => form.InfoSuToolStripMenuItem.PerformClick(), f =>
            {
                ((frmInfoSu)f).OKButton.PerformClick();
                f.Close();
            });

            Assert.IsType<frmInfoSu>(about);
            Assert.Equal(DialogResult.OK, about.DialogResult);
            // ShowDialog hides the box when it ends rather than disposing it, so its result can
            // still be read.
            Assert.False(about.Visible);
        }

        [Fact]
        public void EsciClosesTheWindowAndEndsTheProgram()
        {
            bool closed = false;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Runs once, after Application.Run has shown the form and started its loop.
                    timer.Stop();
                    form.EsciToolStripMenuItem.PerformClick();
                    // The Esci click must already have disposed the form.
                    closed = form.IsDisposed;
                    // Ends the loop in case Esci left the form open, so the assertion fails
                    // instead of hanging.
                    form.Close();
                };
                timer.Start();
                Application.Run(form);
            }

            Assert.True(closed);
        }

        [Fact]
        public void MostraNascondiHidesAndShowsTheWindowAsItWas()
        {
            form.Show();
            Scroll(30);

            form.MostraNascondiToolStripMenuItem.PerformClick();
            Assert.False(form.Visible);
            form.MostraNascondiToolStripMenuItem.PerformClick();

            Assert.True(form.Visible);
            // Hiding and showing again keeps the slider position it had.
            Assert.Equal(30, form.TrackBar1.Value);
        }
    }
}
