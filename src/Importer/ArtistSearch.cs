using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using MediaPortal.Configuration;
using MPMusicVids.Data;
using MPMusicVids.Log;

namespace MPMusicVids.Importer
{
    /// <summary>
    /// Looks artists up in the online artist database (Last.fm web API 2.0, XML answers).
    /// </summary>
    public class ArtistSearch
    {
        /// <summary>
        /// CleanXML.Get goes through one temp file, so the scan's workers call it one at a time.
        /// </summary>
        private static readonly object padlock = new object();
        private DataManager dm = MusicVidsMain.dm;

        /// <summary>
        /// Calls one method of the service. A failed call gives an empty document.
        /// </summary>
        private XmlDocument call(string query)
        {
            lock (padlock)
            {
                try
                {
                    return CleanXML.Get(dm.getURL() + "?method=" + query + "&api_key=" + Uri.EscapeDataString(dm.getKey()));
                }
                catch (WebException ex)
                {
                    Logging.getLogger().Append("Artist search failed: " + ex.Message, Logging.LogLevel.Warning);
                    return new XmlDocument();
                }
            }
        }

        private static string value(XmlDocument doc, string xpath)
        {
            XmlNode node = doc.SelectSingleNode(xpath);
            return node == null ? "" : node.InnerText.Trim();
        }

        /// <summary>
        /// Searches for an artist by name.
        /// </summary>
        /// <returns>"name;mbid" per match, in the service's order</returns>
        public string[] GetArtists(string name)
        {
            List<string> artists = new List<string>();
            foreach (XmlNode artist in call("artist.search&artist=" + Uri.EscapeDataString(name)).SelectNodes("/lfm[@status='ok']/results/artistmatches/artist"))
            {
                artists.Add(artist["name"].InnerText + ";" + artist["mbid"].InnerText);
            }
            return artists.ToArray();
        }

        /// <summary>
        /// Gets an artist's details by mbid, or by name where the mbid is empty, and downloads its image.
        /// </summary>
        /// <returns>{ name, bio, image path }</returns>
        public string[] GetArtistInfo(string mbid, string name)
        {
            XmlDocument doc = call("artist.getinfo&" + (mbid == "" ? "artist=" + Uri.EscapeDataString(name) : "mbid=" + Uri.EscapeDataString(mbid)));
            string found = value(doc, "/lfm[@status='ok']/artist/name");
            if (found != "")
            {
                name = found;
            }
            string image = value(doc, "/lfm/artist/image[@size='extralarge']");
            if (image != "")
            {
                string file = Config.GetFile(Config.Dir.Plugins, "Music Vids\\Artists\\" + name + ".jpg");
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(image, file);
                }
                image = file;
            }
            return new string[] { name, value(doc, "/lfm/artist/bio/summary"), image };
        }
    }
}
