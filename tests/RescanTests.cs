/*
 * Tests the scan and the Rescan form end to end. watch builds a temporary watch folder of real
 * one-second videos, starts the artist service and points the settings at both. The Rescan tests
 * then drive the form through UI.Run, using answer to settle each ChooseArtist that appears in
 * pnlApproval and closeWhenDone to click button2 once it is enabled. All tests share one database,
 * so a video counted as already stored is added just before its run.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MPMusicVids.Data;
using MPMusicVids.Importer;
using Xunit;

namespace MPMusicVids.Tests
{
    public class RescanTests
    {
        DataManager dm = MusicVidsMain.dm;

        /// <summary>
        /// A new watch folder holding a one-second video under each name, thumbnails taken at second 0.
        /// </summary>
        string watch(params string[] names)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // ffmpeg is looked up on the PATH; the lavfi colour source with d=1 gives a 32x32 clip
            // one second long, which is why thumbnails are taken at second 0.
            Process.Start(new ProcessStartInfo("ffmpeg", "-loglevel error -f lavfi -i color=s=32x32:d=1 \"" + Path.Combine(folder, "video.avi") + "\"") { UseShellExecute = false }).WaitForExit();
            foreach (string name in names)
            {
                // Names may carry a subfolder such as "sub/", so that folder is made before the
                // copy.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, name)));
                File.Copy(Path.Combine(folder, "video.avi"), Path.Combine(folder, name));
            }
            // Once copied, the source clip is deleted, so only the named files remain in the
            // folder.
            File.Delete(Path.Combine(folder, "video.avi"));
            Service.Start();
            // Set replaces the whole value, so this folder replaces any folder an earlier test
            // set.
            Service.Set("folders", folder);
            Service.Set("seconds", "0");
            return folder;
        }

        [Fact]
        public void ScanFindsArtistDashTitleVideosInSubfoldersToo()
        {
            // Two of the four names are expected: NoDash.avi has no " - ", and Notes.txt is left
            // out by its extension; ".MP4" still counts because Scan upper-cases both sides before
            // comparing.
            string folder = watch("Moby - Porcelain.avi", "sub/Faithless - Insomnia.MP4", "NoDash.avi", "Moby - Notes.txt");
            // The stack's order follows the file walk, so the results are sorted by artist before
            // they are compared.
            string[][] files = Scan.getStack().Cast<string[]>().OrderBy(f => f[0]).ToArray();
            Assert.Equal(2, files.Length);
            Assert.Equal(new[] { "Faithless", "Insomnia", Path.Combine(folder, "sub", "Faithless - Insomnia.MP4") }, files[0]);
            Assert.Equal(new[] { "Moby", "Porcelain", Path.Combine(folder, "Moby - Porcelain.avi") }, files[1]);
        }

        [Fact]
        public void ChooseArtistAnswersOnceAMatchIsTakenOrASearchTyped()
        {
            Panel panel = new Panel();
            ChooseArtist found = new ChooseArtist("Chemical", new[] { "The Chemical Brothers;1", "Chemical X;" }, true);
            panel.Controls.Add(found);
            ((Button)found.Controls["useButton"]).PerformClick();
            // A click with nothing selected is ignored.
            Assert.Equal("-1", found.returning);
            ((ListBox)found.Controls["mtchList"]).SelectedIndex = 1;
            ((Button)found.Controls["useButton"]).PerformClick();
            Assert.Equal("1", found.returning);
            // Answering removed the control from its parent panel.
            Assert.Empty(panel.Controls);

            ChooseArtist none = new ChooseArtist("Nobody", new string[0], false);
            // With found false, the match list is never added, so the lookup gives null.
            Assert.Null(none.Controls["mtchList"]);
            ((Button)none.Controls["srchButton"]).PerformClick();
            Assert.Equal("-1", none.returning);
            none.Controls["searchText"].Text = "Somebody";
            ((Button)none.Controls["srchButton"]).PerformClick();
            Assert.Equal("#Somebody", none.returning);
        }

        /// <summary>
        /// Answers each ChooseArtist: a match where there are some, else a new search for "Fatboy Slim".
        /// </summary>
        static void answer(Form rescan)
        {
            // ToList copies the controls first, because each answer removes its ChooseArtist from
            // pnlApproval while the loop is still running.
            foreach (ChooseArtist choice in rescan.Controls["pnlApproval"].Controls.OfType<ChooseArtist>().ToList())
            {
                ListBox matches = (ListBox)choice.Controls["mtchList"];
                if (matches != null)
                {
                    matches.SelectedIndex = 0;
                    ((Button)choice.Controls["useButton"]).PerformClick();
                }
                else
                {
                    // A file whose artist had no matches gets a new search; the rescan test then
                    // expects "Fatboy Slim" among the stored artists.
                    choice.Controls["searchText"].Text = "Fatboy Slim";
                    ((Button)choice.Controls["srchButton"]).PerformClick();
                }
            }
        }

        /// <summary>
        /// Closes the Rescan form once its Close button is enabled.
        /// </summary>
        static bool closeWhenDone()
        {
            Button close = (Button)Application.OpenForms["Rescan"].Controls["button2"];
            if (close.Enabled)
                close.PerformClick();
            // True once the enabled button has been clicked; false makes UI.Run try this step
            // again on the next tick.
            return close.Enabled;
        }

        [Fact]
        public void RescanStoresEachNewVideoOnceUnderItsArtist()
        {
            string folder = watch("Metallica - One.avi", "Chemical Brothers - Galvanize.avi", "Fat Boy Slim - Praise You.avi",
                                  "sub/Fat Boy Slim - Right Here.avi", "Moby - Porcelain.avi");
            string stored = Path.Combine(folder, "Moby - Porcelain.avi");
            // Stored before the run, this file is one of the 5 found but not one of the 4 new.
            dm.addSong(dm.addArtist("Moby", "", "").ToString(), stored, "Porcelain", "XXXX", "");
            string[] log = null;
            ProgressBar progress = null;
            UI.Run(() => new Rescan().ShowDialog(), () =>
            {
                Form rescan = Application.OpenForms["Rescan"];
                // Choices are answered on each tick until button2 is enabled, because more can
                // appear as the workers reach other files.
                answer(rescan);
                if (!rescan.Controls["button2"].Enabled)
                    return false;
                log = rescan.Controls["scanLog"].Text.Split('\n');
                progress = (ProgressBar)rescan.Controls["progress"];
                ((Button)rescan.Controls["button2"]).PerformClick();
                return true;
            });
            // Splitting on '\n' leaves the '\r' of each "\r\n" at the end of the line.
            Assert.Contains("All threads completed\r", log);
            // 4 is the 5 files found less the one already stored.
            Assert.Equal(4, progress.Maximum);
            Assert.Equal(4, progress.Value);
            foreach (string file in Directory.GetFiles(folder, "*.avi", SearchOption.AllDirectories))
            {
                Assert.True(dm.Contains(file), file);
            }
            Assert.Contains(dm.getArtists(), a => a.Name == "Metallica");
            Assert.Contains(dm.getArtists(), a => a.Name == "The Chemical Brothers");
            Assert.Contains(dm.getArtists(), a => a.Name == "Fatboy Slim");
            Assert.True(File.Exists(Config.GetFile(Config.Dir.Plugins, "Music Vids\\Thumbs\\Metallica - One.jpg")));
            Assert.Contains("Rescan found 5 files: 4 new files", File.ReadAllText(Config.GetFile(Config.Dir.Log, "MusicVids.log")));
        }

        [Fact]
        public void FilesPutBackWhileAChoiceWaitsAreStoredOnceItIsMade()
        {
            // The stored file lies under the waiting ones, so all four workers meet it while one waits.
            string folder = watch("Moby - Porcelain.avi", "sub/Fat Boy Slim - Praise You.avi", "sub/Fat Boy Slim - Right Here.avi");
            dm.addSong(dm.addArtist("Moby", "", "").ToString(), Path.Combine(folder, "Moby - Porcelain.avi"), "Porcelain", "XXXX", "");
            UI.Run(() => new Rescan().ShowDialog(), () =>
            {
                Form rescan = Application.OpenForms["Rescan"];
                if (rescan.Controls["pnlApproval"].Controls.Count == 0)
                    return false;
                // Holding the choice open for 4 seconds gives the other workers time to reach the
                // remaining files before it is answered.
                System.Threading.Thread.Sleep(4000);
                answer(rescan);
                return true;
            }, closeWhenDone);
            Assert.All(Directory.GetFiles(folder, "*.avi", SearchOption.AllDirectories), file => Assert.True(dm.Contains(file), file));
        }

        [Fact]
        public void CancelScanStopsTheWorkersAtTheirNextCheck()
        {
            string folder = watch("Chemical Brothers - Galvanize.avi", "Chemical Brothers - Setting Sun.avi", "Chemical Brothers - Block Rockin Beats.avi");
            UI.Run(() => new Rescan().ShowDialog(), () =>
            {
                Form rescan = Application.OpenForms["Rescan"];
                if (rescan.Controls["pnlApproval"].Controls.Count == 0)
                    return false;
                ((Button)rescan.Controls["button1"]).PerformClick();
                // The choice is answered after the cancel, so the file that was waiting for it is
                // still stored while the stopped workers add nothing more.
                answer(rescan);
                return true;
            }, closeWhenDone);
            // Only the file whose artist was awaiting a choice is stored.
            Assert.Single(Directory.GetFiles(folder), dm.Contains);
        }
    }
}
