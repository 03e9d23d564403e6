/*
 * Copies the media files listed in M3U playlists into a chosen target folder, optionally into a
 * per-playlist subfolder and with counter prefixes on the file names. Playlists are added to the
 * list box by drag-and-drop or an open dialog, and the settings group edits the folder name and
 * rename flag of the selected playlists. Start asks for any missing playlists or target folder on
 * the UI thread, then starts RunList on a worker thread, with InitRun and EndRun around it.
 * Control updates from the worker go through Invoke. Cancel first sets a flag that the copy loops
 * check between files; a second click aborts the thread.
 */
namespace CopyM3U {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using System.Threading;

    public class MainForm : FadeForm {
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ListBox M3UList;
        private System.Windows.Forms.Button ButtonDelete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button ButtonItemApply;
        private System.Windows.Forms.GroupBox GroupItem;
        private System.Windows.Forms.Button ButtonItemShowFiles;
        private System.Windows.Forms.CheckBox CheckItemSort;
        private System.Windows.Forms.Button ButtonStart;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label StatusLabel;
        /// <summary>
        /// Runs RunList; it is kept so ButtonCancel_Click can abort it on the second click.
        /// </summary>
        private System.Threading.Thread WorkerThread;
        private System.Windows.Forms.Button ButtonBrowse;
        private System.Windows.Forms.TextBox TextBrowse;
        private System.Windows.Forms.TextBox StatusBox;
        private System.Windows.Forms.Button ButtonCancel;
        /// <summary>
        /// Set by the first Cancel click and read by the worker before each playlist and each file,
        /// so the file being copied always finishes. InitRun resets it to false.
        /// </summary>
        private bool AbortWorkerThread;
        private System.Windows.Forms.ContextMenu M3UListMenu;
        private System.Windows.Forms.MenuItem M3UListMenuSelect;
        private System.Windows.Forms.MenuItem M3UListRemoveAll;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Editable combo; entry 0 is always "(None)", which Apply turns into the folder name ".",
        /// and entry 1 is refilled on each selection change.
        /// </summary>
        private System.Windows.Forms.ComboBox TxtItemFolderName;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        //Hash table for counters o different dirs
        private System.Collections.Hashtable DirFileCounter=new System.Collections.Hashtable();			

        public MainForm() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        /// <summary>
        /// Per-folder rename counter used only by GetFileName(folder, file): x counts 0 to 9 and
        /// rolls into y, and y rolls into z, giving prefixes like 0_0_0, 0_0_1 … 0_0_9, 0_1_0.
        /// </summary>
        private class ItemCounter {
            public int x;
            public int y;
            public int z;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Besides layout, this wires every event handler used below. GroupItem and ButtonCancel
        /// start disabled, and AcceptButton and CancelButton make Enter trigger Start and Esc
        /// trigger Cancel.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ButtonStart = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.StatusBox = new System.Windows.Forms.TextBox();
            this.M3UList = new System.Windows.Forms.ListBox();
            this.M3UListMenu = new System.Windows.Forms.ContextMenu();
            this.M3UListMenuSelect = new System.Windows.Forms.MenuItem();
            this.M3UListRemoveAll = new System.Windows.Forms.MenuItem();
            this.ButtonDelete = new System.Windows.Forms.Button();
            this.GroupItem = new System.Windows.Forms.GroupBox();
            this.TxtItemFolderName = new System.Windows.Forms.ComboBox();
            this.CheckItemSort = new System.Windows.Forms.CheckBox();
            this.ButtonItemApply = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ButtonItemShowFiles = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.TextBrowse = new System.Windows.Forms.TextBox();
            this.ButtonBrowse = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.button1 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.GroupItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonStart
            // 
            this.ButtonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonStart.Location = new System.Drawing.Point(520, 464);
            this.ButtonStart.Name = "ButtonStart";
            this.ButtonStart.Size = new System.Drawing.Size(72, 24);
            this.ButtonStart.TabIndex = 0;
            this.ButtonStart.Text = "Start";
            this.ButtonStart.Click += new System.EventHandler(this.ButtonStart_Click);
            // 
            // StatusBox
            // 
            this.StatusBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
																																												| System.Windows.Forms.AnchorStyles.Left) 
																																												| System.Windows.Forms.AnchorStyles.Right)));
            this.StatusBox.Location = new System.Drawing.Point(8, 328);
            this.StatusBox.Multiline = true;
            this.StatusBox.Name = "StatusBox";
            this.StatusBox.ReadOnly = true;
            this.StatusBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.StatusBox.Size = new System.Drawing.Size(584, 128);
            this.StatusBox.TabIndex = 1;
            this.StatusBox.WordWrap = false;
            this.StatusBox.TextChanged += new System.EventHandler(this.StatusBox_TextChanged);
            // 
            // M3UList
            // 
            this.M3UList.AllowDrop = true;
            this.M3UList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
																																									| System.Windows.Forms.AnchorStyles.Right)));
            this.M3UList.ContextMenu = this.M3UListMenu;
            this.M3UList.HorizontalScrollbar = true;
            this.M3UList.Location = new System.Drawing.Point(8, 152);
            this.M3UList.Name = "M3UList";
            this.M3UList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.M3UList.Size = new System.Drawing.Size(352, 134);
            this.M3UList.TabIndex = 2;
            this.M3UList.SelectedIndexChanged += new System.EventHandler(this.M3UList_SelectedIndexChanged);
            this.M3UList.DragDrop += new System.Windows.Forms.DragEventHandler(this.M3UList_DragDrop);
            this.M3UList.DragEnter += new System.Windows.Forms.DragEventHandler(this.M3UList_DragEnter);
            this.M3UList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.M3UList_KeyDown);
            // 
            // M3UListMenu
            // 
            this.M3UListMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																								this.M3UListMenuSelect,
																																								this.M3UListRemoveAll});
            // 
            // M3UListMenuSelect
            // 
            this.M3UListMenuSelect.Index = 0;
            this.M3UListMenuSelect.Text = "Add .m3u files";
            this.M3UListMenuSelect.Click += new System.EventHandler(this.M3UListMenuSelect_Click);
            // 
            // M3UListRemoveAll
            // 
            this.M3UListRemoveAll.Index = 1;
            this.M3UListRemoveAll.Text = "Remove all entries";
            this.M3UListRemoveAll.Click += new System.EventHandler(this.M3UListRemoveAll_Click);
            // 
            // ButtonDelete
            // 
            this.ButtonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonDelete.Location = new System.Drawing.Point(104, 104);
            this.ButtonDelete.Name = "ButtonDelete";
            this.ButtonDelete.Size = new System.Drawing.Size(48, 24);
            this.ButtonDelete.TabIndex = 3;
            this.ButtonDelete.Text = "Delete";
            this.ButtonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // GroupItem
            // 
            this.GroupItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupItem.Controls.AddRange(new System.Windows.Forms.Control[] {
																																							this.TxtItemFolderName,
																																							this.CheckItemSort,
																																							this.ButtonItemApply,
																																							this.label1,
																																							this.ButtonItemShowFiles,
																																							this.ButtonDelete});
            this.GroupItem.Enabled = false;
            this.GroupItem.Location = new System.Drawing.Point(368, 152);
            this.GroupItem.Name = "GroupItem";
            this.GroupItem.Size = new System.Drawing.Size(224, 136);
            this.GroupItem.TabIndex = 4;
            this.GroupItem.TabStop = false;
            this.GroupItem.Text = "M3U List Settings";
            // 
            // TxtItemFolderName
            // 
            this.TxtItemFolderName.Items.AddRange(new object[] {
																																	 "(None)"});
            this.TxtItemFolderName.Location = new System.Drawing.Point(104, 16);
            this.TxtItemFolderName.Name = "TxtItemFolderName";
            this.TxtItemFolderName.Size = new System.Drawing.Size(112, 21);
            this.TxtItemFolderName.TabIndex = 7;
            // 
            // CheckItemSort
            // 
            this.CheckItemSort.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckItemSort.Location = new System.Drawing.Point(8, 40);
            this.CheckItemSort.Name = "CheckItemSort";
            this.CheckItemSort.Size = new System.Drawing.Size(208, 32);
            this.CheckItemSort.TabIndex = 6;
            this.CheckItemSort.Text = "Rename files for correct order on mobile devices ( 0_0_1 - FileName)";
            this.CheckItemSort.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // ButtonItemApply
            // 
            this.ButtonItemApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonItemApply.Location = new System.Drawing.Point(160, 104);
            this.ButtonItemApply.Name = "ButtonItemApply";
            this.ButtonItemApply.Size = new System.Drawing.Size(56, 24);
            this.ButtonItemApply.TabIndex = 2;
            this.ButtonItemApply.Text = "Apply";
            this.ButtonItemApply.Click += new System.EventHandler(this.ButtonItemApply_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Folder Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonItemShowFiles
            // 
            this.ButtonItemShowFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonItemShowFiles.Location = new System.Drawing.Point(8, 104);
            this.ButtonItemShowFiles.Name = "ButtonItemShowFiles";
            this.ButtonItemShowFiles.Size = new System.Drawing.Size(64, 24);
            this.ButtonItemShowFiles.TabIndex = 5;
            this.ButtonItemShowFiles.Text = "Show Files";
            this.ButtonItemShowFiles.Click += new System.EventHandler(this.ButtonItemShowFiles_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(368, 296);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(224, 16);
            this.progressBar1.TabIndex = 5;
            // 
            // StatusLabel
            // 
            this.StatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
																																									| System.Windows.Forms.AnchorStyles.Right)));
            this.StatusLabel.Location = new System.Drawing.Point(8, 296);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(352, 16);
            this.StatusLabel.TabIndex = 6;
            this.StatusLabel.Text = "Drag \'n Drop your M3U Files into the area above or click on Start.";
            // 
            // TextBrowse
            // 
            this.TextBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TextBrowse.Location = new System.Drawing.Point(8, 464);
            this.TextBrowse.Name = "TextBrowse";
            this.TextBrowse.Size = new System.Drawing.Size(296, 20);
            this.TextBrowse.TabIndex = 7;
            this.TextBrowse.Text = "<specify target folder>";
            this.TextBrowse.Enter += new System.EventHandler(this.TextBrowse_Enter);
            this.TextBrowse.Leave += new System.EventHandler(this.TextBrowse_Leave);
            // 
            // ButtonBrowse
            // 
            this.ButtonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonBrowse.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonBrowse.Location = new System.Drawing.Point(312, 464);
            this.ButtonBrowse.Name = "ButtonBrowse";
            this.ButtonBrowse.Size = new System.Drawing.Size(24, 20);
            this.ButtonBrowse.TabIndex = 8;
            this.ButtonBrowse.Text = "..";
            this.ButtonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Enabled = false;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonCancel.Location = new System.Drawing.Point(440, 464);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(72, 24);
            this.ButtonCancel.TabIndex = 9;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "m3u";
            this.openFileDialog1.Filter = "\"M3U Playlists\"|*.m3u";
            this.openFileDialog1.Multiselect = true;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(360, 464);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(72, 24);
            this.button1.TabIndex = 10;
            this.button1.Text = "About";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(600, 144);
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // MainForm
            // 
            this.AcceptButton = this.ButtonStart;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(245)), ((System.Byte)(246)), ((System.Byte)(247)));
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(600, 494);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																this.pictureBox1,
																																this.button1,
																																this.ButtonCancel,
																																this.ButtonBrowse,
																																this.TextBrowse,
																																this.StatusLabel,
																																this.progressBar1,
																																this.GroupItem,
																																this.M3UList,
																																this.StatusBox,
																																this.ButtonStart});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Opacity = 1;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "M3U COPiER";
            this.GroupItem.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Windows Forms dialogs and OLE drag-and-drop need a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        static void Main() {

            // Visual styles must be enabled before the first control is created, so this comes
            // before the form is built.
            Application.EnableVisualStyles();
            Application.DoEvents();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Returns the text after the last backslash; forward slashes are only considered when the
        /// path has no backslash, so "a\b/c" gives "b/c".
        /// </summary>
        private string GetFileName(string FullPath) {
            if (FullPath.IndexOf("\\")>-1) FullPath = FullPath.Substring(FullPath.LastIndexOf("\\")+1);
            else if (FullPath.IndexOf("/")>-1) FullPath = FullPath.Substring(FullPath.LastIndexOf("/")+1);
            return FullPath;
        }

        private void Go() {


        }

        /// <summary>
        /// Called on the worker thread, so the control changes are marshalled to the UI thread,
        /// which waits until they are done. The list is disabled so its items cannot change while
        /// RunList enumerates them.
        /// </summary>
        private void InitRun() {
            this.StatusLabel.Invoke(new MethodInvoker( delegate() {
                this.StatusLabel.Text = "Working";
                this.ButtonStart.Enabled = false;
                this.ButtonCancel.Enabled=true;
                this.M3UList.SelectedItem = null;
                this.M3UList.Enabled=false;
            }));
            this.AbortWorkerThread = false;
            // Clearing the counters restarts numbering at 0_0_0 in every folder for each run.
            DirFileCounter.Clear();
        }

        //Get FileName from Hashtable
        //Because so many Media Devices also controls by 0_1_0
        private string GetFileName(string folder,string file) {
            // The key is the destination folder path, so playlists sharing a folder share one
            // sequence. Example: at z=0, y=9, x=9 this returns "0_9_9 - a.mp3", then x hits 10 and
            // rolls to y, y hits 10 and rolls to z, so the next name is "1_0_0 - b.mp3". Nothing
            // caps z, so it can grow past 9.
            string res = null;
            ItemCounter item=null;
            //search this folder in filecounter
            if (DirFileCounter.ContainsKey(folder)) {
                item = (ItemCounter)DirFileCounter[folder];
            }
            else {
                //Insert this new folder into the hashtable
                item = new ItemCounter();
                DirFileCounter.Add(folder,item);
            }
            res = item.z+"_"+item.y+"_"+item.x+" - "+file;

            //increase counter for this directory
            item.x++;
            if (item.x == 10) {
                item.x=0;
                item.y++;
            }
            if (item.y == 10) {
                item.y=0;
                item.z++;
            }

            return res;
        }


        /// <summary>
        /// Entry point of the worker thread; both catch levels end normally, so EndRun is reached
        /// on every path except a hard abort.
        /// </summary>
        private void RunList() {
            InitRun();

            try {
                // A missing target folder, including the "<specify target folder>" text, ends up
                // in the outer catch, which shows a message box and logs the error.
                if (!Directory.Exists(TextBrowse.Text)) throw new Exception("Invalid target directory");
                // The first pass totals the files of all playlists so the progress bar maximum
                // matches the number of Value+=1 steps below; with zero files both loops are
                // skipped and the run simply finishes.
                int FileCount=0;
                foreach (M3UFile file in M3UList.Items) {
                    FileCount = FileCount + file.Files.Count;
                }
                progressBar1.Invoke(new MethodInvoker(delegate() {
                    progressBar1.Maximum=FileCount;
                    progressBar1.Step=1;
                    progressBar1.Value=0;
                }));

                foreach (M3UFile file in M3UList.Items) {
                    //Break check for thread
                    if (AbortWorkerThread) {
                        break;
                    }
                    foreach(string f in file.Files) {
                        //Break check for thread
                        if (AbortWorkerThread) {
                            break;
                        }
                        progressBar1.Invoke(new MethodInvoker(delegate(){ 
                            progressBar1.Value+=1;
                            StatusLabel.Text = "Copy file "+FileUtil.GetFileName(f)+" in "+FileUtil.GetFileName(file.FileName);
                        }));
                    
                        // The per-file try lets a failed copy log an ERROR line and move on to the
                        // next file instead of stopping the run.
                        try {
                            string DestPath=null, Msg=null;
                            //Check for dest folder
                            if (!Directory.Exists(TextBrowse.Text+file.FolderName)) {
                                Directory.CreateDirectory(TextBrowse.Text+file.FolderName);
                            }
                            DestPath = TextBrowse.Text+file.FolderName+Path.DirectorySeparatorChar;
                            // The counter is taken before the existence check, so it advances even
                            // when the file is then reported as EXISTS.
                            if (file.Rename) DestPath = DestPath + GetFileName(DestPath, FileUtil.GetFileName(f));
                            else DestPath = DestPath + FileUtil.GetFileName(f);

                            // Existing destination files are never overwritten; the copy also
                            // passes false for overwrite.
                            if (!File.Exists(DestPath)) {
                                File.Copy(f,DestPath,false);
                                Msg = "COPIED: " + DestPath + System.Environment.NewLine;
                            }
                            else
                                Msg = "EXISTS: " + DestPath + System.Environment.NewLine;
                            
                            StatusBox.Invoke(new MethodInvoker(
                                delegate() {
                                StatusBox.Text += Msg;
                            }));
                        }
                        catch (Exception exx) {
                            StatusBox.Invoke(new MethodInvoker(
                                delegate() {
                                StatusBox.Text += "ERROR: " + exx.Message + System.Environment.NewLine;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex) {
                this.StatusBox.Invoke(new MethodInvoker(delegate() {
                    MessageBox.Show(this,"Error: "+ex.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    StatusBox.Text += "ERROR: " + ex.Message + System.Environment.NewLine;
                }));
            }

            EndRun();
        }

        /// <summary>
        /// Runs on the UI thread via Invoke; when called from ButtonCancel_Click it is already on
        /// that thread. It restores the idle state, including the Cancel button's label.
        /// </summary>
        private void EndRun() {
            this.StatusBox.Invoke(new MethodInvoker(delegate() {
                StatusBox.Text+=@"Finished"+System.Environment.NewLine;
                progressBar1.Value=0;
                this.StatusLabel.Text = "Drag \'n Drop your M3U Files into the area above.";
                this.M3UList.Enabled=true;
                this.ButtonCancel.Enabled=false;
                this.ButtonCancel.Text="Cancel";
                this.ButtonStart.Enabled = true;
            }));
           

        }

        /// <summary>
        /// The prompts here only fill in missing input; the worker starts even if a dialog is
        /// cancelled, and RunList then reports the invalid target.
        /// </summary>
        private void ButtonStart_Click(object sender, System.EventArgs e) {

            if (this.M3UList.Items.Count == 0) {
                M3UListMenuSelect_Click(this,EventArgs.Empty);
            }

            // Empty text or any text in angle brackets, such as the initial placeholder, opens the
            // folder browser; otherwise the typed path gets its trailing separator added.
            if (TextBrowse.Text.Length == 0 || (TextBrowse.Text.StartsWith("<") && TextBrowse.Text.EndsWith(">"))) {
                ButtonBrowse_Click(ButtonBrowse,EventArgs.Empty);
            }
            else TextBrowse_Leave(this,null);

            this.StatusBox.Text="";
            this.WorkerThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.RunList));
            this.WorkerThread.Start();

        }

        /// <summary>
        /// Sets the Link effect only if at least one dragged name ends in the lowercase ".m3u". Any
        /// exception, for example from data without the "FileName" format, is swallowed and the
        /// effect is left as it was.
        /// </summary>
        private void M3UList_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
            try {
                string[] FileNames = (string[])e.Data.GetData("FileName");
                for (int i=0; i<FileNames.Length; i++) {
                    if (FileNames[i].EndsWith(".m3u")) {
                        e.Effect = DragDropEffects.Link;
                        break;
                    }
                }
            }
            catch {
                //Interested in ?
            }
        }

        /// <summary>
        /// Each name must end in lowercase ".m3u" and open for reading; files that fail this are
        /// skipped without a message. There is no check for a playlist already in the list.
        /// </summary>
        private void AddFiles(string[] FileNames) {
            for (int i=0; i<FileNames.Length; i++) {
                if (FileNames[i].EndsWith(".m3u")) {
                    try {
                        FileStream s = File.OpenRead(FileNames[i]);
                        s.Close();
                        M3UList.Items.Add(new M3UFile(FileNames[i]));
                    }
                    catch {
                        //Not interested !
                    }
                }
            }
        }

        /// <summary>
        /// Reads the "FileDrop" format, which can hold several dropped files, and passes them to
        /// AddFiles.
        /// </summary>
        private void M3UList_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
            try {
                string[] FileNames = (string[])e.Data.GetData("FileDrop");
                AddFiles(FileNames);
            }
            catch {
                //Not interested in this!
            }
        }

        private void ButtonDelete_Click(object sender, System.EventArgs e) {
            // The selection is copied first because removing items from the list changes
            // SelectedItems while it is being enumerated.
            System.Collections.ArrayList Items = new System.Collections.ArrayList();
            foreach (object o in this.M3UList.SelectedItems) {
                Items.Add(o);
            }

            foreach (object o in Items) {
                this.M3UList.Items.Remove(o);
            }
        }

        /// <summary>
        /// Rebuilds the folder-name choices: with one selection its folder name is offered and
        /// preselected unless it is "."; with several, "(Item specific)" is preselected so Apply
        /// keeps each playlist's own folder.
        /// </summary>
        private void M3UList_SelectedIndexChanged(object sender, System.EventArgs e) {
            this.TxtItemFolderName.Items.Clear();
            this.TxtItemFolderName.Items.Add("(None)");

            if (M3UList.SelectedItems.Count > 0) {
                if (M3UList.SelectedItems.Count == 1) {
                    this.TxtItemFolderName.Items.Add( ((M3UFile)M3UList.SelectedItem).FolderName);
                    if ( ((M3UFile)M3UList.SelectedItem).FolderName != ".") {
                        this.TxtItemFolderName.SelectedIndex = 1;
                    }
                    else {
                        this.TxtItemFolderName.SelectedIndex = 0;
                    }
                }
                else {
                    this.TxtItemFolderName.Items.Add("(Item specific)");
                    this.TxtItemFolderName.SelectedIndex = 1;
                }
                GroupItem.Enabled=true;
                // With several playlists selected, the checkbox shows the rename flag of the first
                // selected one only.
                CheckItemSort.Checked = ((M3UFile)M3UList.SelectedItem).Rename;
            }
            else {
                GroupItem.Enabled=false;
                this.TxtItemFolderName.SelectedIndex = 0;
                CheckItemSort.Checked=false;
            }


        }

        /// <summary>
        /// Enabled only while GroupItem is enabled, i.e. when something is selected; with several
        /// selected, only the first selected playlist is shown.
        /// </summary>
        private void ButtonItemShowFiles_Click(object sender, System.EventArgs e) {
            FileList Dialog = new FileList((M3UFile)M3UList.SelectedItem);
            Dialog.ShowDialog(this);
        }

        private void M3UList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete) {
                // The Delete key has the same effect as the Delete button.
                ButtonDelete_Click(this,null);
            }
        }

        /// <summary>
        /// The folder name is applied to every selected playlist unless "(Item specific)" is
        /// chosen; the rename flag is always applied.
        /// </summary>
        private void ButtonItemApply_Click(object sender, System.EventArgs e) {
            string FolderName = this.TxtItemFolderName.Text != "(None)" ? this.TxtItemFolderName.Text : "." ;


            foreach (M3UFile file in  M3UList.SelectedItems) {
                if (FolderName != "(Item specific)") file.FolderName = FolderName;
                file.Rename = CheckItemSort.Checked;
            }
            
            int index;
            // With exactly one selection, the selection moves to the next playlist for quick
            // editing. Example: with 3 items and index 2, 2 is not less than 2, so index becomes
            // -1 and item 0 is selected.
            if (M3UList.SelectedItems.Count == 1) {
                index = M3UList.SelectedIndex;
                M3UList.SelectedItem = null;
                if (!(index < (M3UList.Items.Count-1))) {
                    //Wrap around to the first item
                    index = -1;
                }
                //Set item right under selected one
                M3UList.SelectedIndex = index+1;

            }

        }

        /// <summary>
        /// Clears the placeholder on focus so the user can type a path directly.
        /// </summary>
        private void TextBrowse_Enter(object sender, System.EventArgs e) {
            if (this.TextBrowse.Text == "<specify target folder>") this.TextBrowse.Text="";
        }

        private void ButtonBrowse_Click(object sender, System.EventArgs e) {
            this.folderBrowserDialog1.Description = "Please select the target folder";
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK ) {
                string folder = folderBrowserDialog1.SelectedPath;
                if (folder != string.Empty && Directory.Exists(folder)) {
                    TextBrowse.Text = folder;
                    TextBrowse_Leave(this,null);
                }
            }
        }

        /// <summary>
        /// Makes sure the path ends in the platform separator so file and folder names can be
        /// appended to it. Example: "D:/out/" becomes "D:/out\" on Windows, and "D:\out" becomes
        /// "D:\out\".
        /// </summary>
        private void TextBrowse_Leave(object sender, System.EventArgs e) {
            if (TextBrowse.Text.Length >0) {
                if (!TextBrowse.Text.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                    if (TextBrowse.Text.EndsWith(@"/")) {
                        TextBrowse.Text=TextBrowse.Text.Substring(0,TextBrowse.Text.Length-1)+Path.DirectorySeparatorChar;
                    }
                    else TextBrowse.Text+=Path.DirectorySeparatorChar;
                }
            }
        }

        /// <summary>
        /// The first click asks for a graceful stop and relabels the button; a second click while
        /// the flag is still set calls Thread.Abort and resets the UI directly.
        /// </summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e) {
            if (AbortWorkerThread) {
                WorkerThread.Abort();
                EndRun();
            }
            else {
                AbortWorkerThread=true;
                this.ButtonCancel.Text="Hard Abort";
                this.StatusBox.Text += "STOP: Program will stop after this file."+System.Environment.NewLine;
            }
        }

        /// <summary>
        /// Moves the caret to the end so the newest log line stays in view.
        /// </summary>
        private void StatusBox_TextChanged(object sender, System.EventArgs e) {
            StatusBox.SelectionStart=StatusBox.Text.Length;
            StatusBox.ScrollToCaret();
        }

        private void M3UListMenuSelect_Click(object sender, System.EventArgs e) {
            if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK) {
                AddFiles(this.openFileDialog1.FileNames);
            }
        }

        /// <summary>
        /// The handler is called directly so the settings group is reset and disabled right after
        /// the clear.
        /// </summary>
        private void M3UListRemoveAll_Click(object sender, System.EventArgs e) {
            this.M3UList.Items.Clear();
            this.M3UList.SelectedItem = null;
            this.M3UList_SelectedIndexChanged(sender,e);
        }

        /// <summary>
        /// The About dialog is shown modally.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e) {
            AboutBox box = new AboutBox();
            box.ShowDialog();
        }

        /// <summary>
        /// Opens the project's web page with the shell's default handler.
        /// </summary>
        private void pictureBox1_Click(object sender, System.EventArgs e) {
            System.Diagnostics.Process.Start("http://www.playlist-tools.example/redir/m3u-home/");
        }
    }
}
