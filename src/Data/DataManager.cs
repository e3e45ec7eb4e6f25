using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using MediaPortal.Configuration;
using Microsoft.Data.Sqlite;

namespace MPMusicVids.Data
{
    /// <summary>
    /// Stores artists and videos in the plug-in's database and reads the settings file. Every call
    /// holds one lock, so the scan's workers can call it at once.
    /// </summary>
    public class DataManager
    {
        private readonly object padlock = new object();

        /// <summary>
        /// Creates the database's tables when they are missing.
        /// </summary>
        public DataManager()
        {
            run(conn => execute(conn, "CREATE TABLE IF NOT EXISTS artists (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, bio TEXT, image TEXT);" +
                                      "CREATE TABLE IF NOT EXISTS videos (id INTEGER PRIMARY KEY AUTOINCREMENT, artist INTEGER, path TEXT, title TEXT, year TEXT, thumb TEXT)"));
        }

        /// <summary>
        /// Runs work on an open connection to the database, one call at a time.
        /// </summary>
        private T run<T>(Func<SqliteConnection, T> work)
        {
            lock (padlock)
            {
                using (SqliteConnection conn = new SqliteConnection("Data Source=" + Config.GetFile(Config.Dir.Database, "MusicVids.db3")))
                {
                    conn.Open();
                    return work(conn);
                }
            }
        }

        /// <summary>
        /// Runs sql with its values as parameters $0, $1, ... and returns the first column of the
        /// first row, or the number of rows written when there is none.
        /// </summary>
        private object execute(SqliteConnection conn, string sql, params object[] values)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("$" + i, values[i]);
                }
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    return reader.Read() ? reader.GetValue(0) : reader.RecordsAffected;
                }
            }
        }

        /// <summary>
        /// Runs a query and reads each row of its answer with read.
        /// </summary>
        private List<T> query<T>(SqliteConnection conn, string sql, Func<SqliteDataReader, T> read)
        {
            List<T> rows = new List<T>();
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(read(reader));
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Stores an artist and returns its id. An artist already stored under that name keeps its id.
        /// </summary>
        public int addArtist(string name, string bio, string image)
        {
            return run(conn =>
            {
                object id = execute(conn, "SELECT id FROM artists WHERE name = $0", name);
                if (id is long)
                {
                    return (int)(long)id;
                }
                return (int)(long)execute(conn, "INSERT INTO artists (name, bio, image) VALUES ($0, $1, $2); SELECT last_insert_rowid()", name, bio, image);
            });
        }

        /// <summary>
        /// Writes an artist over the row with its ID. Returns the number of rows written.
        /// </summary>
        public int addArtist(Artist artist)
        {
            return run(conn => (int)execute(conn, "UPDATE artists SET name = $0, bio = $1, image = $2 WHERE id = $3",
                                             artist.Name, artist.Bio, artist.Image, artist.ID));
        }

        /// <summary>
        /// True when a video with that path is stored.
        /// </summary>
        public bool Contains(string path)
        {
            return run(conn => (long)execute(conn, "SELECT COUNT(*) FROM videos WHERE path = $0", path) > 0);
        }

        public void addSong(string artistId, string path, string title, string year, string thumb)
        {
            run(conn => execute(conn, "INSERT INTO videos (artist, path, title, year, thumb) VALUES ($0, $1, $2, $3, $4)",
                                artistId, path, title, year, thumb));
        }

        /// <summary>
        /// Removes the videos whose file is gone, then the artists left with no video.
        /// </summary>
        /// <returns>What was removed</returns>
        public string cleanUp()
        {
            return run(conn =>
            {
                List<string> gone = query(conn, "SELECT path FROM videos", reader => reader.GetString(0)).FindAll(path => !File.Exists(path));
                foreach (string path in gone)
                {
                    execute(conn, "DELETE FROM videos WHERE path = $0", path);
                }
                int artists = (int)execute(conn, "DELETE FROM artists WHERE id NOT IN (SELECT artist FROM videos)");
                return "Removed " + gone.Count + " missing videos and " + artists + " artists with no videos";
            });
        }

        /// <summary>
        /// The stored artists, by name.
        /// </summary>
        public List<Artist> getArtists()
        {
            return run(conn => query(conn, "SELECT id, name, bio, image FROM artists ORDER BY name",
                                     reader => new Artist(reader.GetInt32(0), reader.GetString(1), reader.GetString(2), reader.GetString(3))));
        }

        #region Settings
        /// <summary>
        /// Reads one value from the settings file Config/MusicVids.xml.
        /// </summary>
        private string setting(string name)
        {
            XmlDocument settings = new XmlDocument();
            settings.Load(Config.GetFile(Config.Dir.Config, "MusicVids.xml"));
            return settings.DocumentElement[name].InnerText.Trim();
        }

        /// <summary>Watch folders, ';' between them</summary>
        public string getFolders() { return setting("folders"); }
        /// <summary>Video extensions, ';' between them</summary>
        public string getExtensions() { return setting("extensions"); }
        /// <summary>Seconds into a video where its thumbnail is taken</summary>
        public string getSeconds() { return setting("seconds"); }
        public string getFFMPEG() { return setting("ffmpeg"); }
        /// <summary>The artist search service's URL</summary>
        public string getURL() { return setting("url"); }
        /// <summary>The artist search service's API key</summary>
        public string getKey() { return setting("key"); }
        #endregion
    }
}
