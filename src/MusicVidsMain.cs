using MediaPortal.GUI.Library;
using MPMusicVids.Data;

namespace MPMusicVids
{
    /// <summary>
    /// The class the host calls: opens the plug-in's setup.
    /// </summary>
    public class MusicVidsMain : ISetupForm
    {
        /// <summary>
        /// The one DataManager that the plug-in's forms and importers share.
        /// </summary>
        public static DataManager dm = new DataManager();

        public void ShowPlugin()
        {
            new Setup().ShowDialog();
        }
    }
}
