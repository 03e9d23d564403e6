/*
 * Checks how a playlist's lines become file paths, using a playlist inside a lists subfolder of
 * the test folder.
 */
namespace CopyM3U.Tests {
    using System;
    using System.IO;
    using Xunit;

    public class M3UFileTests : FormTest {
        [Fact]
        public void ReadsEntriesAsFullPathsSkippingCommentsAndBlankLines() {
            string absolute = Path.Combine(Path.GetTempPath(), "elsewhere.mp3");
            M3UFile playlist = new M3UFile(Write(Path.Combine("lists", "rock.m3u"),
                "#EXTM3U", "#EXTINF:123,Artist - Title", "a.mp3", "", "   ",
                Path.Combine("sub", "b.mp3"), Path.Combine("..", "c.mp3"), absolute));
            // Comments and blank or space-only lines drop out; relative entries resolve against
            // the playlist's own folder, so ../c.mp3 lands in the test folder, and the absolute
            // path stays as written.
            Assert.Equal(new object[] {
                Path.Combine(Dir, "lists", "a.mp3"),
                Path.Combine(Dir, "lists", "sub", "b.mp3"),
                Path.Combine(Dir, "c.mp3"),
                absolute }, playlist.Files.ToArray());
            Assert.Equal("rock", playlist.FolderName);
            Assert.False(playlist.Rename);
        }
    }
}
