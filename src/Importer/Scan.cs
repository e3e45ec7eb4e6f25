using System;
using System.Collections;
using System.IO;
using MPMusicVids.Data;

namespace MPMusicVids.Importer
{
    /// <summary>
    /// Finds the videos in the watch folders.
    /// </summary>
    public static class Scan
    {
        /// <summary>
        /// Every file under the watch folders, subfolders too, with one of the settings' extensions
        /// and a name "Artist - Title.ext". Other names are left out.
        /// </summary>
        /// <returns>Stack of string[] { artist, title, path }</returns>
        public static Stack getStack()
        {
            DataManager dm = MusicVidsMain.dm;
            string[] extensions = dm.getExtensions().ToUpperInvariant().Split(';');
            Stack files = new Stack();
            foreach (string folder in dm.getFolders().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                foreach (string path in Directory.GetFiles(folder.Trim(), "*", SearchOption.AllDirectories))
                {
                    string name = Path.GetFileNameWithoutExtension(path);
                    int dash = name.IndexOf(" - ");
                    if (Array.IndexOf(extensions, Path.GetExtension(path).ToUpperInvariant()) >= 0 && dash > 0)
                    {
                        files.Push(new string[] { name.Substring(0, dash).Trim(), name.Substring(dash + 3).Trim(), path });
                    }
                }
            }
            return files;
        }
    }
}
