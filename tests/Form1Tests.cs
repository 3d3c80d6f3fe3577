using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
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
            Assert.True(GetLayeredWindowAttributes((IntPtr)Taskbar(), out _, out byte alpha, out _));
            return alpha;
        }

        // Runs the form's timers until the condition holds, for at most ten seconds.
        private static void PumpUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition() && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            Assert.True(condition());
        }

        // Does the action and hands the modal form it opens to onShown, which must close it.
        private static Form WhenModal(Action action, Action<Form> onShown)
        {
            Form shown = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (shown == null)
                        return;
                    timer.Stop();
                    onShown(shown);
                };
                timer.Start();
                action();
            }
            return shown;
        }

        private void Scroll(int value)
        {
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
            Assert.Equal(Taskbar(), typeof(Form1).GetField("ptr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
        }
    }
}
