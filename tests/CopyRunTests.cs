/*
 * Tests that drive whole copy runs through MainForm's buttons and check the status text and the
 * files left in a target folder inside the test folder. Each test builds playlists whose songs
 * hold their own names, runs a copy, then inspects the target.
 */
namespace CopyM3U.Tests {
    using System;
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    public class CopyRunTests : FormTest {
        private string Target;

        public CopyRunTests() {
            Target = Path.Combine(Dir, "out");
            Directory.CreateDirectory(Target);
        }

        private M3UFile Playlist(string name, bool rename, params string[] songs) {
            // Each song file holds its own name as text, so a copy can be matched to its source by
            // content.
            foreach (string song in songs) Write(song, song);
            M3UFile playlist = new M3UFile(Write(name, songs));
            playlist.Rename = rename;
            return playlist;
        }

        //Types the target folder without its last separator and starts the run as the Enter key does, cancelling it at its first file if asked; returns the status box when finished
        private string Run(MainForm form, bool cancel) {
            TextBox browse = Find<TextBox>(form, "TextBrowse");
            browse.Text = Target;
            if (cancel) {
                Label label = Find<Label>(form, "StatusLabel");
                label.TextChanged += delegate(object sender, EventArgs e) {
                    // Cancel is clicked from inside the status label's change event, so it lands
                    // while the first file is being copied.
                    if (label.Text.StartsWith("Copy file")) Find<Button>(form, "ButtonCancel").PerformClick();
                };
            }
            Find<Button>(form, "ButtonStart").PerformClick();
            TextBox status = Find<TextBox>(form, "StatusBox");
            PumpUntil(delegate() { return status.Text.Contains("Finished"); });
            // Starting the run must append the directory separator to the typed folder.
            Assert.Equal(Target + Path.DirectorySeparatorChar, browse.Text);
            return status.Text;
        }

        private string Copy(params string[] path) {
            return Path.Combine(Target, Path.Combine(path));
        }

        [Fact]
        public void CopiesIntoFolderNameWithOwnNamesOrCounterNames() {
            M3UFile rock = Playlist("rock.m3u", false, "a.mp3", "b.mp3");
            M3UFile chill = Playlist("chill.m3u", true, "b.mp3", "a.mp3");
            chill.FolderName = ".";
            using (MainForm form = Open(rock, chill)) {
                string status = Run(form, false);
                Assert.Contains("COPIED: " + Copy("rock", "a.mp3"), status);
                // Splitting on the marker gives one piece more than it occurs, so this counts four
                // copies: two from each playlist.
                Assert.Equal(4, status.Split(new string[] { "COPIED: " }, StringSplitOptions.None).Length - 1);
                // A second run into the same target copies nothing, since every file is already
                // there.
                Assert.DoesNotContain("COPIED: ", Run(form, false));
            }
            Assert.Equal("b.mp3", File.ReadAllText(Copy("rock", "b.mp3")).Trim());
            // chill has Rename set and FolderName ".", so its files land in the target root with
            // counter prefixes in playlist order: b first as 0_0_0, then a as 0_0_1.
            Assert.Equal("b.mp3", File.ReadAllText(Copy("0_0_0 - b.mp3")).Trim());
            Assert.True(File.Exists(Copy("0_0_1 - a.mp3")));
            // Only rock gets a subfolder; "." adds none.
            Assert.Equal(new string[] { Copy("rock") }, Directory.GetDirectories(Target));
        }

        [Fact]
        public void CounterCarriesAfterTenFilesInOneFolder() {
            string[] songs = new string[11];
            for (int i = 0; i < songs.Length; i++) songs[i] = "s" + i + ".mp3";
            using (MainForm form = Open(Playlist("rock.m3u", true, songs))) {
                Run(form, false);
            }
            Assert.True(File.Exists(Copy("rock", "0_0_9 - s9.mp3")));
            // The eleventh file shows the last counter digit carrying: 0_0_9 is followed by 0_1_0.
            Assert.True(File.Exists(Copy("rock", "0_1_0 - s10.mp3")));
        }

        [Fact]
        public void ExistingFilesAreKeptAndMissingOnesReportedWhileTheRunGoesOn() {
            M3UFile rock = Playlist("rock.m3u", false, "a.mp3", "b.mp3");
            // The missing entry sits between the two real songs, so the error must be reported
            // without ending the run.
            rock.Files.Insert(1, Path.Combine(Dir, "missing.mp3"));
            Directory.CreateDirectory(Copy("rock"));
            File.WriteAllText(Copy("rock", "a.mp3"), "old");
            using (MainForm form = Open(rock)) {
                string status = Run(form, false);
                Assert.Contains("EXISTS: " + Copy("rock", "a.mp3"), status);
                Assert.Contains("ERROR: ", status);
                Assert.Contains("COPIED: " + Copy("rock", "b.mp3"), status);
            }
            // The file found in place keeps its old content.
            Assert.Equal("old", File.ReadAllText(Copy("rock", "a.mp3")));
        }

        [Fact]
        public void CancelStopsAfterTheCurrentFile() {
            using (MainForm form = Open(Playlist("rock.m3u", false, "a.mp3", "b.mp3", "c.mp3"))) {
                string status = Run(form, true);
                Assert.Contains("STOP: ", status);
            }
            // Only the first song reached the target folder.
            Assert.Equal(new string[] { Copy("rock", "a.mp3") }, Directory.GetFiles(Copy("rock")));
        }
    }
}
