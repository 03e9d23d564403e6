/*
 * Dialog that lists one playlist's resolved file paths in a resizable list box and names the
 * playlist's file in its title; Close is both accept and cancel button.
 */
namespace CopyM3U {
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the files of one playlist.
    /// </summary>
    public class FileList : System.Windows.Forms.Form {
        private System.Windows.Forms.ListBox FilesList;
        private System.Windows.Forms.Button ButtonClose;

        public FileList(M3UFile file) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.Text = "Files in " + FileUtil.GetFileName(file.FileName);
            this.FilesList.Items.AddRange(file.Files.ToArray());
        }

        private void InitializeComponent() {
            this.FilesList = new System.Windows.Forms.ListBox();
            this.ButtonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // FilesList
            // 
            this.FilesList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.FilesList.HorizontalScrollbar = true;
            this.FilesList.Location = new System.Drawing.Point(8, 8);
            this.FilesList.Name = "FilesList";
            this.FilesList.Size = new System.Drawing.Size(464, 251);
            this.FilesList.TabIndex = 0;
            // 
            // ButtonClose
            // 
            this.ButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonClose.Location = new System.Drawing.Point(400, 266);
            this.ButtonClose.Name = "ButtonClose";
            this.ButtonClose.Size = new System.Drawing.Size(72, 24);
            this.ButtonClose.TabIndex = 1;
            this.ButtonClose.Text = "Close";
            // 
            // FileList
            // 
            this.AcceptButton = this.ButtonClose;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.ButtonClose;
            this.ClientSize = new System.Drawing.Size(480, 296);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.ButtonClose,
                this.FilesList});
            this.MinimizeBox = false;
            this.Name = "FileList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Files";
            this.ResumeLayout(false);
        }
    }
}
