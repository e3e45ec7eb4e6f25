/*
 * xUnit tests that drive the MediaPortal music-video setup forms through the UI helper and then
 * check the shared DataManager. Each test passes UI.Run an action that opens the host or plugin,
 * followed by step callbacks that return false while their form or control is not there yet. The
 * first test stores an artist and checks that the Setup artist list shows it. The second edits a
 * stored artist: it searches for a match, picks the first result and saves, then checks the stored
 * artist's name, bio and image file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MPMusicVids.Data;
using Xunit;

namespace MPMusicVids.Tests
{
    public class SetupTests
    {
        /// <summary>
        /// Both tests use the static DataManager from MusicVidsMain, so artists they add go into
        /// the same store the forms read.
        /// </summary>
        DataManager dm = MusicVidsMain.dm;

        [Fact]
        public void TheHostOpensTheSetupWithTheStoredArtists()
        {
            dm.addArtist("Setup Listed", "", "");
            // Stays null until the list is found, because the callback returns false until then.
            string[] shown = null;
            UI.Run(() => MediaPortal.Program.Main(), () =>
            {
                ListBox list = UI.Find<ListBox>("Setup", "artistList");
                shown = list == null ? null : list.Items.Cast<object>().Select(a => a.ToString()).ToArray();
                return shown != null;
            });
            Assert.Contains("Setup Listed", shown);
        }

        [Fact]
        public void EditArtistTakesAPickedMatchAndSavesItUnderItsID()
        {
            Service.Start();
            // Creates the Artists folder under the plugins config directory before the save, since
            // the saved Image path is checked with File.Exists.
            Directory.CreateDirectory(Config.GetFile(Config.Dir.Plugins, "Music Vids\\Artists\\"));
            int id = dm.addArtist("Edit Me", "old bio", "");
            UI.Run(() => new MusicVidsMain().ShowPlugin(), () =>
            {
                ListBox list = UI.Find<ListBox>("Setup", "artistList");
                if (list == null)
                    return false;
                // Selects by ID rather than by name, because the ID is what the saved artist is
                // looked up by at the end.
                list.SelectedItem = list.Items.Cast<Artist>().First(a => a.ID == id);
                UI.Click(UI.Find<Button>("Setup", "editButton"));
                return true;
            }, () =>
            {
                TextBox search = UI.Find<TextBox>("NewArtist", "searchText");
                if (search == null)
                    return false;
                search.Text = "portis";
                UI.Click(UI.Find<Button>("NewArtist", "srchButton"));
                return true;
            }, () =>
            {
                ListBox matches = UI.Find<ListBox>("NewArtist", "mtchList");
                // Picking index 0 should fill nameText with the match, which is asserted before
                // saving.
                if (matches.Items.Count == 0)
                    return false;
                matches.SelectedIndex = 0;
                Assert.Equal("Portishead", UI.Find<TextBox>("NewArtist", "nameText").Text);
                UI.Click(UI.Find<Button>("NewArtist", "saveButton"));
                return true;
            }, () => Application.OpenForms["NewArtist"] == null);
            Artist saved = dm.getArtists().Single(a => a.ID == id);
            Assert.Equal("Portishead", saved.Name);
            Assert.StartsWith("Portishead are an English band", saved.Bio);
            Assert.True(File.Exists(saved.Image));
        }
    }
}
