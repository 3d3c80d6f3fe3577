/*
 * Makes the Windows taskbar translucent. It finds the shell's taskbar window once, when the form
 * is built, and changes that window's layered alpha through user32 calls. The slider sets a fixed
 * opacity percentage. The fade mode runs two timers that share the step counter z: one ramps z up
 * to 100 and the other back down to 0, each handing off to the other. The auto-hide mode polls the
 * pointer on every tick and shows or hides the taskbar outright. The check boxes keep these two
 * animated modes exclusive and disable the slider while either runs, while a tray icon menu
 * toggles this window, opens an info dialog or closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Taskbar_Opacity.My;

namespace Taskbar_Opacity
{
    /// <summary>
    /// Holds the taskbar handle in ptr and the fade step in z; all changes come from control events
    /// and WinForms timers, which raise Tick on the UI thread.
    /// </summary>
    [DesignerGenerated]
    public class Form1 : Form
    {
        /// <summary>
        /// Index passed to GetWindowlong and SetWindowLong; -20 selects the extended window style.
        /// </summary>
        public enum GWL
        {
            ExStyle = -20
        }
        /// <summary>
        /// Extended-style bits; this class only ORs in Layered, which SetLayeredWindowAttributes
        /// needs on a window before its alpha has any effect.
        /// </summary>
        public enum WS_EX
        {
            Transparent = 32,
            Layered = 524288
        }
        /// <summary>
        /// Tells SetLayeredWindowAttributes which argument to apply; every call here passes Alpha,
        /// so the colour-key argument 0 is ignored.
        /// </summary>
        public enum LWA
        {
            ColorKey = 1,
            Alpha = 2
        }
        #region Dll Import

        /// <summary>
        /// ANSI lookup by class name and window name; both strings are marshalled by reference, so
        /// callers must pass variables. It returns 0 when no window matches.
        /// </summary>
        [DllImport("user32", EntryPoint = "FindWindowA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int FindWindow([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpClassName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpWindowName);

        /// <summary>
        /// Reads the current extended style so that the layered bit can be added without clearing
        /// bits already set on the taskbar.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetWindowLongA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetWindowlong(int hWnd, GWL nindex);

        /// <summary>
        /// Writes the extended style back; every caller discards the returned previous style.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetWindowLongA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SetWindowLong(IntPtr hWnd, GWL nIndex, WS_EX dwNewLong);

        /// <summary>
        /// Sets the opacity of the whole window: alpha 0 is fully transparent and 255 fully opaque.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetLayeredWindowAttributes", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool SetLayeredWindowAttributes(IntPtr hWnd, int crKey, byte alpha, LWA dwFlags);

        #endregion Dll Import

        /// <summary>
        /// Shared by all instances; each constructor adds a weak reference to it under a lock, so
        /// the list never keeps a closed form alive.
        /// </summary>
        private static List<WeakReference> __ENCList = new List<WeakReference>();

        private IContainer components;

        /// <summary>
        /// Looks the taskbar up before InitializeComponent, so ptr is set before any control event
        /// wired there can fire; the handle is looked up only here and never refreshed.
        /// </summary>
        public Form1()
        {
            lock (__ENCList)
                __ENCList.Add(new WeakReference(this));

            // ottenimento dell' handler della taskbar
            string strClassName = "Shell_Traywnd";

            string strWindowName = "";
            // If no window of that class exists, ptr stays 0 and every later call passes a zero
            // handle.
            ptr = FindWindow(ref strClassName, ref strWindowName);

            // Each control is created and assigned to its property here, and those property
            // setters attach the event handlers below.
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The three timers, the tray icon and the context menu were created with components as
        /// their container, so disposing it stops and frees them.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
                // Mono's NotifyIcon(IContainer) does not join the container, so the tray icon is
                // disposed here too; a second Dispose does nothing.
                if (disposing)
                    NotifyIcon1?.Dispose();
            }
            finally
            {
                // Runs in finally so that the base form is disposed even if disposing a component
                // throws.
                base.Dispose(disposing);
            }
        }

        // NOTA: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            TrackBar1 = new TrackBar();
            Label1 = new Label();
            tmrTaskbar1 = new Timer(components);
            tmrTaskbar2 = new Timer(components);
            Timer1 = new Timer(components);
            Label2 = new Label();
            Label3 = new Label();
            CheckBox1 = new CheckBox();
            Label4 = new Label();
            CheckBox2 = new CheckBox();
            Label5 = new Label();
            NumericUpDown1 = new NumericUpDown();
            NotifyIcon1 = new NotifyIcon(components);
            ContextMenuStrip1 = new ContextMenuStrip(components);
            MostraNascondiToolStripMenuItem = new ToolStripMenuItem();
            InfoSuToolStripMenuItem = new ToolStripMenuItem();
            EsciToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)TrackBar1).BeginInit();
            ((ISupportInitialize)NumericUpDown1).BeginInit();
            ContextMenuStrip1.SuspendLayout();
            SuspendLayout();
            TrackBar1.Location = new Point(16, 39);
            TrackBar1.Maximum = 100;
            TrackBar1.Name = "TrackBar1";
            TrackBar1.Size = new Size(223, 45);
            TrackBar1.TabIndex = 1;
            Label1.AutoSize = true;
            Label1.Location = new Point(90, 60);
            Label1.Name = "Label1";
            Label1.Size = new Size(0, 13);
            Label1.TabIndex = 2;
            tmrTaskbar1.Interval = 15;
            tmrTaskbar2.Interval = 15;
            Timer1.Interval = 1;
            Label2.AutoSize = true;
            Label2.Location = new Point(13, 13);
            Label2.Name = "Label2";
            Label2.Size = new Size(175, 13);
            Label2.TabIndex = 5;
            Label2.Text = "Seleziona la percentuale di opacità:";
            Label3.AutoSize = true;
            Label3.Location = new Point(13, 85);
            Label3.Name = "Label3";
            Label3.Size = new Size(99, 13);
            Label3.TabIndex = 6;
            Label3.Text = "Animazione taskbar";
            CheckBox1.AutoSize = true;
            CheckBox1.Location = new Point(163, 84);
            CheckBox1.Name = "CheckBox1";
            CheckBox1.Size = new Size(76, 17);
            CheckBox1.TabIndex = 7;
            CheckBox1.Text = "Disattivata";
            CheckBox1.UseVisualStyleBackColor = true;
            Label4.AutoSize = true;
            Label4.Location = new Point(13, 134);
            Label4.Name = "Label4";
            Label4.Size = new Size(136, 13);
            Label4.TabIndex = 8;
            Label4.Text = "Nascondi automaticamente";
            CheckBox2.AutoSize = true;
            CheckBox2.Location = new Point(163, 133);
            CheckBox2.Name = "CheckBox2";
            CheckBox2.Size = new Size(76, 17);
            CheckBox2.TabIndex = 9;
            CheckBox2.Text = "Disattivata";
            CheckBox2.UseVisualStyleBackColor = true;
            Label5.AutoSize = true;
            Label5.Location = new Point(14, 109);
            Label5.Name = "Label5";
            Label5.Size = new Size(135, 13);
            Label5.TabIndex = 10;
            Label5.Text = "Durata dell'animazione (ms)";
            NumericUpDown1.Location = new Point(163, 107);
            NumericUpDown1.Minimum = new decimal(new[] { 1, 0, 0, 0 });
            NumericUpDown1.Name = "NumericUpDown1";
            NumericUpDown1.Size = new Size(46, 20);
            NumericUpDown1.TabIndex = 11;
            NumericUpDown1.Value = new decimal(new[] { 15, 0, 0, 0 });
            NotifyIcon1.ContextMenuStrip = ContextMenuStrip1;
            NotifyIcon1.Icon = (Icon)resources.GetObject("NotifyIcon1.Icon");
            NotifyIcon1.Text = "NotifyIcon1";
            NotifyIcon1.Visible = true;
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[] { MostraNascondiToolStripMenuItem, InfoSuToolStripMenuItem, EsciToolStripMenuItem });
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            ContextMenuStrip1.Size = new Size(167, 70);
            MostraNascondiToolStripMenuItem.Name = "MostraNascondiToolStripMenuItem";
            MostraNascondiToolStripMenuItem.Size = new Size(166, 22);
            MostraNascondiToolStripMenuItem.Text = "Mostra/Nascondi";
            InfoSuToolStripMenuItem.Name = "InfoSuToolStripMenuItem";
            InfoSuToolStripMenuItem.Size = new Size(166, 22);
            InfoSuToolStripMenuItem.Text = "Info Su...";
            EsciToolStripMenuItem.Name = "EsciToolStripMenuItem";
            EsciToolStripMenuItem.Size = new Size(166, 22);
            EsciToolStripMenuItem.Text = "Esci";
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(258, 173);
            Controls.Add(NumericUpDown1);
            Controls.Add(Label5);
            Controls.Add(CheckBox2);
            Controls.Add(Label4);
            Controls.Add(CheckBox1);
            Controls.Add(Label3);
            Controls.Add(Label2);
            Controls.Add(Label1);
            Controls.Add(TrackBar1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form1";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Taskbar Opacity";
            ((ISupportInitialize)TrackBar1).EndInit();
            ((ISupportInitialize)NumericUpDown1).EndInit();
            ContextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private TrackBar _TrackBar1;

        /// <summary>
        /// The setter moves the Scroll handler from the old control to the new one, so replacing
        /// the control leaves the handler on exactly one instance; Synchronized locks on the form
        /// for the get and the set.
        /// </summary>
        internal virtual TrackBar TrackBar1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _TrackBar1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = TrackBar1_Scroll;
                if (_TrackBar1 != null)
                {
                    _TrackBar1.Scroll -= obj;
                }

                _TrackBar1 = value;
                if (_TrackBar1 != null)
                {
                    _TrackBar1.Scroll += obj;
                }
            }
        }

        private Label _Label1;

        internal virtual Label Label1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        private Timer _tmrTaskbar1;

        /// <summary>
        /// Wired to tmrTaskbarGhost_Tick, the fade-in half of the fade mode, despite the differing
        /// names.
        /// </summary>
        internal virtual Timer tmrTaskbar1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _tmrTaskbar1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = tmrTaskbarGhost_Tick;
                if (_tmrTaskbar1 != null)
                {
                    _tmrTaskbar1.Tick -= obj;
                }

                _tmrTaskbar1 = value;
                if (_tmrTaskbar1 != null)
                {
                    _tmrTaskbar1.Tick += obj;
                }
            }
        }

        private Timer _tmrTaskbar2;

        /// <summary>
        /// Drives the fade-out half; it is started only by tmrTaskbarGhost_Tick once z reaches 100.
        /// </summary>
        internal virtual Timer tmrTaskbar2
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _tmrTaskbar2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = tmrTaskbar2_Tick;
                if (_tmrTaskbar2 != null)
                {
                    _tmrTaskbar2.Tick -= obj;
                }

                _tmrTaskbar2 = value;
                if (_tmrTaskbar2 != null)
                {
                    _tmrTaskbar2.Tick += obj;
                }
            }
        }

        private Timer _Timer1;

        /// <summary>
        /// Drives auto-hide; started and stopped only by CheckBox2_CheckedChanged.
        /// </summary>
        internal virtual Timer Timer1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Timer1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = Timer1_Tick;
                if (_Timer1 != null)
                {
                    _Timer1.Tick -= obj;
                }

                _Timer1 = value;
                if (_Timer1 != null)
                {
                    _Timer1.Tick += obj;
                }
            }
        }

        private Label _Label2;

        internal virtual Label Label2
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        private Label _Label3;

        internal virtual Label Label3
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Label3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label3 = value;
            }
        }

        private CheckBox _CheckBox1;

        /// <summary>
        /// Toggles the fade mode through CheckBox1_CheckedChanged.
        /// </summary>
        internal virtual CheckBox CheckBox1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _CheckBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = CheckBox1_CheckedChanged;
                if (_CheckBox1 != null)
                {
                    _CheckBox1.CheckedChanged -= obj;
                }

                _CheckBox1 = value;
                if (_CheckBox1 != null)
                {
                    _CheckBox1.CheckedChanged += obj;
                }
            }
        }

        private Label _Label4;

        internal virtual Label Label4
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Label4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label4 = value;
            }
        }

        private CheckBox _CheckBox2;

        /// <summary>
        /// Toggles auto-hide through CheckBox2_CheckedChanged.
        /// </summary>
        internal virtual CheckBox CheckBox2
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _CheckBox2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = CheckBox2_CheckedChanged;
                if (_CheckBox2 != null)
                {
                    _CheckBox2.CheckedChanged -= obj;
                }

                _CheckBox2 = value;
                if (_CheckBox2 != null)
                {
                    _CheckBox2.CheckedChanged += obj;
                }
            }
        }

        private Label _Label5;

        internal virtual Label Label5
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Label5;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label5 = value;
            }
        }

        private NumericUpDown _NumericUpDown1;

        /// <summary>
        /// Sets the fade step interval in milliseconds; ValueChanged copies it to both fade timers.
        /// </summary>
        internal virtual NumericUpDown NumericUpDown1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _NumericUpDown1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = NumericUpDown1_ValueChanged;
                if (_NumericUpDown1 != null)
                {
                    _NumericUpDown1.ValueChanged -= obj;
                }

                _NumericUpDown1 = value;
                if (_NumericUpDown1 != null)
                {
                    _NumericUpDown1.ValueChanged += obj;
                }
            }
        }

        private NotifyIcon _NotifyIcon1;

        /// <summary>
        /// Has no handlers of its own; its menu comes from ContextMenuStrip1, assigned in
        /// InitializeComponent.
        /// </summary>
        internal virtual NotifyIcon NotifyIcon1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _NotifyIcon1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _NotifyIcon1 = value;
            }
        }

        private ContextMenuStrip _ContextMenuStrip1;

        internal virtual ContextMenuStrip ContextMenuStrip1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _ContextMenuStrip1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ContextMenuStrip1 = value;
            }
        }

        private ToolStripMenuItem _MostraNascondiToolStripMenuItem;

        /// <summary>
        /// Click toggles the visibility of this window.
        /// </summary>
        internal virtual ToolStripMenuItem MostraNascondiToolStripMenuItem
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _MostraNascondiToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = MostraNascondiToolStripMenuItem_Click;
                if (_MostraNascondiToolStripMenuItem != null)
                {
                    _MostraNascondiToolStripMenuItem.Click -= obj;
                }

                _MostraNascondiToolStripMenuItem = value;
                if (_MostraNascondiToolStripMenuItem != null)
                {
                    _MostraNascondiToolStripMenuItem.Click += obj;
                }
            }
        }

        private ToolStripMenuItem _InfoSuToolStripMenuItem;

        /// <summary>
        /// Click opens the info dialog.
        /// </summary>
        internal virtual ToolStripMenuItem InfoSuToolStripMenuItem
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _InfoSuToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = InfoSuToolStripMenuItem_Click;
                if (_InfoSuToolStripMenuItem != null)
                {
                    _InfoSuToolStripMenuItem.Click -= obj;
                }

                _InfoSuToolStripMenuItem = value;
                if (_InfoSuToolStripMenuItem != null)
                {
                    _InfoSuToolStripMenuItem.Click += obj;
                }
            }
        }

        private ToolStripMenuItem _EsciToolStripMenuItem;

        /// <summary>
        /// Click closes this form.
        /// </summary>
        internal virtual ToolStripMenuItem EsciToolStripMenuItem
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _EsciToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = EsciToolStripMenuItem_Click;
                if (_EsciToolStripMenuItem != null)
                {
                    _EsciToolStripMenuItem.Click -= obj;
                }

                _EsciToolStripMenuItem = value;
                if (_EsciToolStripMenuItem != null)
                {
                    _EsciToolStripMenuItem.Click += obj;
                }
            }
        }
        #endregion

        /// <summary>
        /// Taskbar handle kept as an int and cast to IntPtr for the set calls; it is 0 when
        /// FindWindow found nothing.
        /// </summary>
        private int ptr;

        /// <summary>
        /// Alpha is round(255 × slider / 100). For example, 40 gives 102, while 10 gives 25.5,
        /// which becomes 26 because Math.Round rounds halves to even; 50 gives 127.5, which becomes
        /// 128, and 0 makes the taskbar fully transparent. The slider maximum of 100 keeps the
        /// result at or below 255, within Convert.ToByte's range.
        /// </summary>
        private void TrackBar1_Scroll(object sender, EventArgs e)
        {
            byte a = 255;
            // The style is read again on each scroll, so the layered bit is ORed into whatever
            // style is current.
            int valore = GetWindowlong(ptr, GWL.ExStyle);

            _ = SetWindowLong((IntPtr)ptr, GWL.ExStyle, (WS_EX)valore | WS_EX.Layered);


            _ = SetLayeredWindowAttributes((IntPtr)ptr, 0, Convert.ToByte(Math.Round(Conversion.Val(a * (TrackBar1.Value / 100.0)))), LWA.Alpha);
            Label1.Text = "Opacità = " + Conversions.ToString(TrackBar1.Value) + " %";
        }

        /// <summary>
        /// Fade step from 0 to 100, shared by both fade timers; CheckBox1 resets it to 0 when the
        /// fade is turned off.
        /// </summary>
        private byte z;

        /// <summary>
        /// Raises z by one per tick and sets alpha to 255 × z / 100, so the first tick from 0 gives
        /// 2.55, rounded to 3. Going from 0 to 100 takes 100 ticks: about 1.5 s at the default 15
        /// ms, or longer if the timer's resolution stretches each tick.
        /// </summary>
        private void tmrTaskbarGhost_Tick(object sender, EventArgs e)
        {
            byte a = 255;
            if (z < 100)
            {
                z = Convert.ToByte(z + 1);
                _ = SetLayeredWindowAttributes((IntPtr)ptr, 0, Convert.ToByte(Math.Round(Conversion.Val(a * (z / 100.0)))), LWA.Alpha);
            }

            if (z == 100)
            {
                // Stops this timer before starting the other, so only one of them changes z at a
                // time.
                tmrTaskbar1.Stop();
                tmrTaskbar2.Start();
                z = 100;
            }
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            tmrTaskbar1.Start();
        }

        // tmrTaskbarGhost_Tick inverso
        private void tmrTaskbar2_Tick(object sender, EventArgs e)
        {
            // Lowers z by one per tick; the first tick from 100 gives 99 and alpha 252.45, rounded
            // to 252. At 0 the taskbar is fully transparent and control passes back to the fade-in
            // timer, so the taskbar pulses until the fade is turned off.
            byte a = 255;
            if (z <= 100)
            {
                z = Convert.ToByte(z - 1);
                _ = SetLayeredWindowAttributes((IntPtr)ptr, 0, Convert.ToByte(Math.Round(Conversion.Val(a * (z / 100.0)))), LWA.Alpha);
            }

            if (z == 0)
            {
                tmrTaskbar2.Stop();
                tmrTaskbar1.Start();
            }
        }

        private void Timer1_Tick(object sender, EventArgs e)
        {
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            // The taskbar is shown only while the pointer is lower than 12 pixels above the bottom
            // of the primary working area. For example, with a working-area height of 1040 this
            // means a Y greater than 1028. Elsewhere the alpha is 0.
            if (Cursor.Position.Y > screenHeight - 12)
                _ = SetLayeredWindowAttributes((IntPtr)ptr, 0, 255, LWA.Alpha);
            else
                _ = SetLayeredWindowAttributes((IntPtr)ptr, 0, 0, LWA.Alpha);
        }

        /// <summary>
        /// Handles the fade mode; it refuses to start while auto-hide is on.
        /// </summary>
        private void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The two modes exclude each other. Resetting CheckState here raises CheckedChanged
            // again, so this handler re-enters before the code below continues; its unchecked
            // branch is skipped while auto-hide runs, so auto-hide keeps the taskbar and slider.
            if (CheckBox2.CheckState == CheckState.Checked & CheckBox1.CheckState == CheckState.Checked)
            {
                CheckBox1.CheckState = CheckState.Unchecked;
                _ = MessageBox.Show("Selezionare un' animazione alla volta!!!", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (CheckBox1.CheckState == CheckState.Checked)
            {
                CheckBox1.Text = "Attivata";
                // The fade's alpha takes effect only once the taskbar is layered, which the slider
                // may not have done yet.
                _ = SetWindowLong((IntPtr)ptr, GWL.ExStyle, (WS_EX)GetWindowlong(ptr, GWL.ExStyle) | WS_EX.Layered);
                // The fade-in resumes from the current z, which is 0 at start-up and after every
                // reset.
                tmrTaskbar1.Start();
                // Disabling the slider keeps Scroll from overwriting the alpha while the animation
                // runs.
                TrackBar1.Enabled = false;
            }

            else if (CheckBox2.CheckState == CheckState.Unchecked)
            {
                CheckBox1.Text = "Disattivata";
                // Both timers are stopped, because the fade may be in either half when it is
                // turned off.
                tmrTaskbar1.Stop();
                tmrTaskbar2.Stop();
                // Resetting z makes the next fade start from transparent.
                z = 0;
                // Restores full opacity whatever the slider shows; the slider keeps its old value.
                _ = SetLayeredWindowAttributes((IntPtr)ptr, 0, 255, LWA.Alpha);
                TrackBar1.Enabled = true;
            }
        }

        /// <summary>
        /// Mirrors CheckBox1_CheckedChanged for auto-hide, with the same refusal and the same
        /// re-entry when the box is reset.
        /// </summary>
        private void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBox1.CheckState == CheckState.Checked & CheckBox2.CheckState == CheckState.Checked)
            {
                CheckBox2.CheckState = CheckState.Unchecked;
                _ = MessageBox.Show("Selezionare un' animazione alla volta!!!", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Auto-hide starts only when the fade is off. Turned off while the fade is off, it
            // stops Timer1 and restores full opacity; a refused box leaves the fade alone.
            if (CheckBox1.CheckState == CheckState.Unchecked & CheckBox2.CheckState == CheckState.Checked)
            {
                CheckBox2.Text = "Attivata";
                _ = SetWindowLong((IntPtr)ptr, GWL.ExStyle, (WS_EX)GetWindowlong(ptr, GWL.ExStyle) | WS_EX.Layered);
                // At a 1 ms interval, Timer1 polls the pointer as often as the WinForms timer
                // allows.
                Timer1.Start();
                TrackBar1.Enabled = false;
            }

            else if (CheckBox1.CheckState == CheckState.Unchecked)
            {
                CheckBox2.Text = "Disattivata";
                Timer1.Stop();
                _ = SetLayeredWindowAttributes((IntPtr)ptr, 0, 255, LWA.Alpha);
                TrackBar1.Enabled = true;
            }
        }

        /// <summary>
        /// Both timers get the same value, so fading in and fading out take equally long; the box
        /// allows 1 to 100 ms and starts at 15.
        /// </summary>
        private void NumericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            tmrTaskbar1.Interval = Convert.ToInt32(NumericUpDown1.Value);
            tmrTaskbar2.Interval = Convert.ToInt32(NumericUpDown1.Value);
        }

        private void MostraNascondiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The form has no taskbar button, so this tray menu item is the way to bring the
            // window back after hiding it.
            Visible = !Visible;
        }

        private void InfoSuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the dialog modally; this call returns only when the dialog closes.
            _ = MyProject.Forms.frmInfoSu.ShowDialog();
        }

        private void EsciToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing the form runs the Dispose above, which also removes the tray icon.
            Close();
        }
    }
}
