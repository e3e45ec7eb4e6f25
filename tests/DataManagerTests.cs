/*
 * Runs against the database that all the tests share through MusicVidsMain.dm, so each test uses
 * its own names and checks ids and counts relative to what it stored, never an empty store.
 */
using System.IO;
using System.Linq;
using MPMusicVids.Data;
using Xunit;

namespace MPMusicVids.Tests
{
    public class DataManagerTests
    {
        DataManager dm = MusicVidsMain.dm;

        [Fact]
        public void AnArtistIsStoredOncePerName()
        {
            int first = dm.addArtist("Same Name", "a bio", "");
            Assert.Equal(first, dm.addArtist("Same Name", "another bio", ""));
            // Artists are looked up by exact name, so a longer name gets a row of its own.
            Assert.NotEqual(first, dm.addArtist("Same Name Too", "", ""));
        }

        [Fact]
        public void SaveWritesOverTheStoredArtistOnly()
        {
            int id = dm.addArtist("Before Save", "", "");
            // This addArtist overload returns the number of rows updated: 1 for a stored id, and 0
            // for an id such as -1 that has no row.
            Assert.Equal(1, dm.addArtist(new Artist(id, "After Save", "new bio", "")));
            Assert.Equal("new bio", dm.getArtists().Single(a => a.ID == id && a.Name == "After Save").Bio);
            Assert.NotEqual(1, dm.addArtist(new Artist(-1, "Not Stored", "", "")));
        }

        [Fact]
        public void CleanUpRemovesVideosWhoseFileIsGoneAndTheirArtists()
        {
            // GetTempFileName creates each file, so both exist until gone is deleted.
            string kept = Path.GetTempFileName(), gone = Path.GetTempFileName();
            int keptArtist = dm.addArtist("Kept Artist", "", ""), goneArtist = dm.addArtist("Gone Artist", "", "");
            dm.addSong(keptArtist.ToString(), kept, "Kept", "XXXX", "");
            dm.addSong(goneArtist.ToString(), gone, "Gone", "XXXX", "");
            File.Delete(gone);
            // The count of artists removed depends on the artists that other tests left without
            // videos, so only the video count is checked.
            Assert.Contains("Removed 1 missing videos", dm.cleanUp());
            Assert.True(dm.Contains(kept));
            Assert.False(dm.Contains(gone));
            Assert.Contains(dm.getArtists(), a => a.ID == keptArtist);
            Assert.DoesNotContain(dm.getArtists(), a => a.ID == goneArtist);
        }
    }
}
