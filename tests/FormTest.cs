//The forms are drawn by one native library that is not safe from several threads at once
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CopyM3U.Tests {
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// Opens MainForm as Main builds it, in a folder of its own for playlists and copies.
    /// </summary>
    public class FormTest : IDisposable {
        /// <summary>
        /// A fresh temp folder per test instance, named with a new GUID, so tests do not share
        /// playlists or copies.
        /// </summary>
        protected string Dir = Path.Combine(Path.GetTempPath(), "copym3u-" + Guid.NewGuid().ToString("N"));

        public FormTest() {
            Directory.CreateDirectory(Dir);
        }

        public void Dispose() {
            // Removes the folder recursively, with every playlist and copy the test wrote.
            Directory.Delete(Dir, true);
        }

        protected string Write(string name, params string[] lines) {
            string path = Path.Combine(Dir, name);
            // Creates any subfolder named in the relative path, e.g. lists for lists/rock.m3u.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
            return path;
        }

        protected static MainForm Open(params M3UFile[] playlists) {
            MainForm form = new MainForm();
            form.Show();
            // Playlists go straight into the list, without going through drag and drop.
            Find<ListBox>(form, "M3UList").Items.AddRange(playlists);
            return form;
        }

        protected static T Find<T>(Form form, string name) where T : Control {
            // Searches nested controls too; indexing [0] throws when no control has that name.
            return (T)form.Controls.Find(name, true)[0];
        }

        protected static void Call(Form form, string handler, object args) {
            // Invokes a private handler by reflection with the form as sender.
            typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, args });
        }

        protected static void PumpUntil(Func<bool> done) {
            DateTime end = DateTime.Now.AddSeconds(20);
            // Runs queued window messages and timers on the test thread every 5 ms until the
            // condition holds, failing after 20 seconds.
            while (!done()) {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }
    }
}
