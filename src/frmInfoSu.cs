/*
 * Shows a small fixed dialog with the product name and version read from the running assembly. The
 * constructor builds the controls first and then fills the two labels. The OK button carries
 * DialogResult.OK and is also the Enter default, so a click or Enter ends a ShowDialog call with
 * OK and needs no handler.
 */
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.CompilerServices;

namespace Taskbar_Opacity
{
    [DesignerGenerated]
    public class frmInfoSu : Form
    {
        /// <summary>
        /// InitializeComponent has to come first, because it creates the labels that the following
        /// lines write to.
        /// </summary>
        public frmInfoSu()
        {
            InitializeComponent();

            // The name and version are those that the assembly gives.
            var info = new AssemblyInfo(GetType().Assembly);
            Text = "Info Su " + info.ProductName;
            LabelProductName.Text = info.ProductName;
            LabelVersion.Text = "Versione " + info.Version.ToString();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// SuspendLayout holds back layout while the controls are set up, and ResumeLayout(false)
        /// followed by PerformLayout applies it once at the end.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            LabelProductName = new Label();
            LabelVersion = new Label();
            OKButton = new Button();
            SuspendLayout();
            LabelProductName.AutoSize = true;
            LabelProductName.Location = new Point(13, 13);
            LabelProductName.Name = "LabelProductName";
            LabelProductName.TabIndex = 0;
            LabelVersion.AutoSize = true;
            LabelVersion.Location = new Point(13, 38);
            LabelVersion.Name = "LabelVersion";
            LabelVersion.TabIndex = 1;
            OKButton.DialogResult = DialogResult.OK;
            OKButton.Location = new Point(171, 65);
            OKButton.Name = "OKButton";
            OKButton.Size = new Size(75, 23);
            OKButton.TabIndex = 2;
            OKButton.Text = "OK";
            OKButton.UseVisualStyleBackColor = true;
            AcceptButton = OKButton;
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(258, 100);
            Controls.Add(OKButton);
            Controls.Add(LabelVersion);
            Controls.Add(LabelProductName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmInfoSu";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
            PerformLayout();
        }

        private Label _LabelProductName;

        internal virtual Label LabelProductName
        {
            // Synchronized makes each accessor lock on the form instance, so reads and writes of
            // the control reference are serialized.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _LabelProductName;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelProductName = value;
            }
        }

        private Label _LabelVersion;

        internal virtual Label LabelVersion
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _LabelVersion;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelVersion = value;
            }
        }

        private Button _OKButton;

        internal virtual Button OKButton
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _OKButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _OKButton = value;
            }
        }
        #endregion
    }
}
