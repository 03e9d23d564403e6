namespace CopyM3U {
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;

    /// <summary>
    /// One .m3u playlist: the media files it lists and where they are copied to.
    /// </summary>
    public class M3UFile {
        public string FileName;
        //Full paths of the media files, in playlist order
        public ArrayList Files = new ArrayList();
        //Subfolder of the target folder, "." for none
        public string FolderName;
        public bool Rename = false;

        public M3UFile(string FileName) {
            this.FileName = FileName;
            // The default target subfolder is the playlist name without extension, e.g. "rock.m3u"
            // gives "rock".
            this.FolderName = Path.GetFileNameWithoutExtension(FileName);
            string Dir = Path.GetDirectoryName(FileName);
            StreamReader reader = new StreamReader(FileName, Encoding.Default);
            try {
                string line;
                while ((line = reader.ReadLine()) != null) {
                    line = line.Trim();
                    //Skip blank lines and comments (#EXTM3U, #EXTINF:...)
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    // Relative entries resolve against the playlist's own folder, not the working
                    // directory. Rooted entries stay as they are, and GetFullPath folds "..".
                    // Entries are not checked for existence here.
                    Files.Add(Path.GetFullPath(Path.Combine(Dir, line)));
                }
            }
            finally {
                // Closed in finally so a read error does not leave the playlist file open.
                reader.Close();
            }
        }

        public override string ToString() {
            return FileName;
        }
    }
}
