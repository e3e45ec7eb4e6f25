/*
 * Checks ArtistSearch against the local artist service. Each test's constructor calls
 * Service.Start, which starts the service once and points the settings' url at it again, so a test
 * that breaks the url leaves the next one unharmed.
 */
using System.IO;
using MediaPortal.Configuration;
using MPMusicVids.Importer;
using Xunit;

namespace MPMusicVids.Tests
{
    public class ArtistSearchTests
    {
        ArtistSearch search = new ArtistSearch();

        public ArtistSearchTests()
        {
            Service.Start();
        }

        [Fact]
        public void GetArtistsGivesNameAndMbidOfEachMatch()
        {
            // The third match has no mbid, so its entry ends in a bare ';'.
            Assert.Equal(new[] { "The Chemical Brothers;1946a82a-f927-40c2-8235-38d64f50d043", "The Prodigy;4a4ee089-93b1-4470-af9a-6ff575d32704", "The Garage Tapes;" },
                         search.GetArtists("the"));
        }

        [Fact]
        public void GetArtistInfoGivesNameCleanBioAndDownloadedImage()
        {
            // GetArtistInfo saves the image under Music Vids\Artists without making that folder,
            // so the test makes it first.
            Directory.CreateDirectory(Config.GetFile(Config.Dir.Plugins, "Music Vids\\Artists\\"));
            string[] info = search.GetArtistInfo("8f6bd1e4-fbe1-4f50-aa9b-94c450ec0f11", "Portishead");
            Assert.Equal("Portishead", info[0]);
            Assert.EndsWith("debut album is Dummy.", info[1]);
            Assert.True(File.Exists(info[2]));
            // No mbid: asked by name.
            Assert.Equal("The Garage Tapes", search.GetArtistInfo("", "the garage tapes")[0]);
        }

        [Fact]
        public void AFailedOrEmptyAnswerGivesNoArtists()
        {
            Assert.Empty(search.GetArtists(""));
            Assert.Empty(search.GetArtists("Nobody Known"));
            Assert.Equal(new[] { "Nobody Known", "", "" }, search.GetArtistInfo("", "Nobody Known"));
            // Pointing the url at port 1 makes the request fail, so call catches the WebException
            // and the search gives an empty array.
            Service.Set("url", "http://127.0.0.1:1/");
            Assert.Empty(search.GetArtists("Moby"));
            Service.Start();
        }
    }
}
