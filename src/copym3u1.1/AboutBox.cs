/*
 * Dialog showing a fixed program name and the running version; its one OK button is both accept
 * and cancel button, so Enter and Escape close it.
 */
namespace CopyM3U {
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class AboutBox : System.Windows.Forms.Form {
        private System.Windows.Forms.Label LabelName;
        private System.Windows.Forms.Label LabelVersion;
        private System.Windows.Forms.Button ButtonOK;

        public AboutBox() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The version text comes from Application.ProductVersion at run time.
            this.LabelVersion.Text = "Version " + Application.ProductVersion;
        }

        private void InitializeComponent() {
            this.LabelName = new System.Windows.Forms.Label();
            this.LabelVersion = new System.Windows.Forms.Label();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LabelName
            // 
            this.LabelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.LabelName.Location = new System.Drawing.Point(8, 16);
            this.LabelName.Name = "LabelName";
            this.LabelName.Size = new System.Drawing.Size(264, 24);
            this.LabelName.TabIndex = 0;
            this.LabelName.Text = "M3U COPiER";
            this.LabelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LabelVersion
            // 
            this.LabelVersion.Location = new System.Drawing.Point(8, 48);
            this.LabelVersion.Name = "LabelVersion";
            this.LabelVersion.Size = new System.Drawing.Size(264, 20);
            this.LabelVersion.TabIndex = 1;
            this.LabelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ButtonOK
            // 
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonOK.Location = new System.Drawing.Point(104, 80);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(72, 24);
            this.ButtonOK.TabIndex = 2;
            this.ButtonOK.Text = "OK";
            // 
            // AboutBox
            // 
            this.AcceptButton = this.ButtonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.ButtonOK;
            this.ClientSize = new System.Drawing.Size(280, 112);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.ButtonOK,
                this.LabelVersion,
                this.LabelName});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About M3U COPiER";
            this.ResumeLayout(false);
        }
    }
}
