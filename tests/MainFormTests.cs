/*
 * Tests of MainForm's opening state, drag and drop, playlist editing and deleting, and of the
 * FileList and AboutBox dialogs, each run against controls looked up by name.
 */
namespace CopyM3U.Tests {
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    public class MainFormTests : FormTest {
        [Fact]
        public void WindowOpensWithBanner() {
            using (MainForm form = Open()) {
                Assert.True(form.Visible);
                // Checks the banner image's size and that the window icon is 32 pixels wide.
                Assert.Equal(new Size(600, 144), Find<PictureBox>(form, "pictureBox1").Image.Size);
                Assert.Equal(32, form.Icon.Width);
            }
        }

        [Fact]
        public void DroppedM3UFilesAreListedOthersIgnored() {
            string m3u = Write("rock.m3u", "a.mp3");
            string txt = Write("notes.txt", "a.mp3");
            using (MainForm form = Open()) {
                DataObject data = new DataObject();
                data.SetData("FileName", new string[] { txt, m3u });
                // The drop data holds the paths under both the FileName and FileDrop formats, with
                // the .txt listed first.
                data.SetData("FileDrop", new string[] { txt, m3u });
                // Key state and position are zero; all effects are allowed and the current effect
                // starts as None, so DragEnter has to set it.
                DragEventArgs args = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                Call(form, "M3UList_DragEnter", args);
                Assert.Equal(DragDropEffects.Link, args.Effect);
                Call(form, "M3UList_DragDrop", args);
                ListBox list = Find<ListBox>(form, "M3UList");
                // Only the .m3u entry becomes an M3UFile in the list.
                Assert.Equal(m3u, ((M3UFile)Assert.Single(list.Items)).FileName);
            }
        }

        [Fact]
        public void ShowFilesListsThePlaylistsFiles() {
            M3UFile playlist = new M3UFile(Write("rock.m3u", "a.mp3", "b.mp3"));
            using (FileList dialog = new FileList(playlist)) {
                dialog.Show();
                Assert.Contains("rock.m3u", dialog.Text);
                ListBox files = Find<ListBox>(dialog, "FilesList");
                // Entries appear in playlist order as the resolved full paths.
                Assert.Equal(playlist.Files.ToArray(), new ArrayList(files.Items).ToArray());
            }
        }

        [Fact]
        public void AboutShowsNameAndVersion() {
            using (AboutBox box = new AboutBox()) {
                box.Show();
                Assert.Equal("M3U COPiER", Find<Label>(box, "LabelName").Text);
                // Holds only while the assembly's product version is 1.1.
                Assert.Equal("Version 1.1", Find<Label>(box, "LabelVersion").Text);
            }
        }

        [Fact]
        public void ApplyStoresFolderAndRenameThenSelectsTheNext() {
            M3UFile rock = new M3UFile(Write("rock.m3u")), chill = new M3UFile(Write("chill.m3u"));
            using (MainForm form = Open(rock, chill)) {
                ListBox list = Find<ListBox>(form, "M3UList");
                ComboBox folder = Find<ComboBox>(form, "TxtItemFolderName");
                Button apply = Find<Button>(form, "ButtonItemApply");
                list.SelectedIndex = 0;
                Assert.Equal("rock", folder.Text);
                folder.Text = "Mix";
                Find<CheckBox>(form, "CheckItemSort").Checked = true;
                apply.PerformClick();
                Assert.Equal("Mix", rock.FolderName);
                Assert.True(rock.Rename);
                // Apply moves the selection on to the next playlist.
                Assert.Equal(1, list.SelectedIndex);

                // Choosing the folder box's first entry stores "." for chill, meaning no
                // subfolder.
                folder.SelectedIndex = 0;
                apply.PerformClick();
                Assert.Equal(".", chill.FolderName);
                Assert.False(chill.Rename);
                // Applying on the last playlist wraps the selection back to the first.
                Assert.Equal(0, list.SelectedIndex);
            }
        }

        [Fact]
        public void DeleteRemovesTheSelectedPlaylists() {
            M3UFile rock = new M3UFile(Write("rock.m3u")), chill = new M3UFile(Write("chill.m3u"));
            using (MainForm form = Open(rock, chill)) {
                ListBox list = Find<ListBox>(form, "M3UList");
                // Only the first playlist is selected, so only rock is removed.
                list.SelectedIndex = 0;
                Find<Button>(form, "ButtonDelete").PerformClick();
                Assert.Equal(new object[] { chill }, new ArrayList(list.Items).ToArray());
            }
        }
    }
}
