using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MPMusicVids.Data;
using MPMusicVids.Importer;
using MPMusicVids.Log;
using Process=System.Diagnostics.Process;

namespace MPMusicVids
{
    public partial class Rescan : Form
    {
        #region Callback Functions
        /// <summary>
        /// Callback for cross-thread text updates. When invoked, this calls SetText.
        /// </summary>
        /// <param name="text">String to be appended to textbox</param>
        private delegate void SetTextCallback(string text);

        /// <summary>
        /// Callback for updating progress bar
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="value"></param>
        private delegate void ProgressCallback(int min, int max, int value);

        /// <summary>
        /// Callback for changing the close button state
        /// </summary>
        /// <param name="enabled"></param>
        private delegate void closeButtonCallback(bool enabled);

        /// <summary>
        /// Callback to update match panel
        /// </summary>
        /// <param name="UC"></param>
        private delegate void updatePanelCallback(UserControl UC);
        #endregion

        #region Variables
        /// <summary>
        /// Artist names already searched, so only the first worker to meet an artist searches for
        /// it.
        /// </summary>
        Stack<String> artistStack = new Stack<string>();
        Logging log = Logging.getLogger();
        DataManager dm = MusicVidsMain.dm;
        static Stack fileQueue;
        ArtistSearch search = new ArtistSearch();
        /// <summary>
        /// One slot per worker. It has four slots because loadFiles starts four readFiles threads,
        /// and finishedThreads counts the slots marked.
        /// </summary>
        String[] threads = new string[4];
        String extensions;
        /// <summary>
        /// parsedArtists maps an artist name to the id returned by dm.addArtist. artistLookup maps
        /// a name to another name key in parsedArtists.
        /// </summary>
        Hashtable artistLookup = Hashtable.Synchronized(new Hashtable());
        Hashtable parsedArtists = Hashtable.Synchronized(new Hashtable());
        bool stop = false;
        int finishedThreads,
            max,
            current;
        #endregion

        #region Scanning

        /// <summary>
        /// Constructor, calls doScan
        /// </summary>
        public Rescan()
        {
            InitializeComponent();
            extensions = dm.getExtensions();
            doScan();
        }

        /// <summary>
        /// Runs the initital scanning. Starts loadFiles on a new thread
        /// </summary>
        void doScan()
        {
            try
            {
                // The thumbnail tool writes into Thumbs, so both plugin folders are created before
                // any worker starts.
                if (!Directory.Exists(Config.GetFile(Config.Dir.Plugins, "Music Vids\\Artists\\")))
                {
                    Directory.CreateDirectory(Config.GetFile(Config.Dir.Plugins, "Music Vids\\Artists\\"));
                }
                if (!Directory.Exists(Config.GetFile(Config.Dir.Plugins, "Music Vids\\Thumbs\\")))
                {
                    Directory.CreateDirectory(Config.GetFile(Config.Dir.Plugins, "Music Vids\\Thumbs\\"));
                }
                // Loading runs off the UI thread, started once the form is shown so that its
                // controls have handles to Invoke on. button2 stays disabled until every worker
                // has finished.
                this.Shown += delegate { new Thread(this.loadFiles).Start(); };
                button2.Enabled = false;
            }
            catch (Exception exc)
            {
                log.Append("Error Stacktrace: " + exc.StackTrace);
                log.Append("Error Message: " + exc.Message);
            }
        }

        /// <summary>
        /// Function called by each thread to loop over a file index. Will keep reading until nothing is left
        /// </summary>
        void readFiles()
        {
            // Each queue entry is a string array: [0] artist, [1] title used for the thumbnail
            // name and song, [2] path used for the stored-file check and the tool input.
            while (fileQueue.Count != 0)
            {
                String[] file = popFile();
                bool done = false;
                
                // Files already stored are skipped. If the queue runs dry here, this worker stops;
                // the others go on with the files put back while a choice waits.
                while (file != null && dm.Contains(file[2]))
                {
                    if (fileQueue.Count != 0)
                    {
                        file = popFile();
                    }
                    else
                    {
                        file = null;
                        this.SetText("Nothing to do. Thread Stopped");
                        break;
                    }
                }
                if (stop || file == null)
                    break;

                String searched = file[0];
                while (!done && claimArtist(file[0]))
                {
                    this.SetText("Searching Artist " + file[0]);
                    String[] artists = search.GetArtists(file[0]);
                    while (!done)
                    {
                        if (artists.Length != 0)
                        {
                            // Entries are "name;id". A first result whose name equals the file's
                            // artist, ignoring case, is accepted without asking.
                            if (artists[0].Split(';')[0].ToUpper() == file[0].ToUpper())
                            {
                                this.SetText("Matched artist " + file[0] + " grabbing details");
                                string[] artistInfo = search.GetArtistInfo(artists[0].Split(';')[1],
                                                                           artists[0].Split(';')[0]);
                                int artistInt = dm.addArtist(artistInfo[0], artistInfo[1], artistInfo[2]);
                                try
                                {
                                    // Hashtable.Add throws on a duplicate key. That is logged, and
                                    // the file goes on with the id already stored.
                                    parsedArtists.Add(file[0], artistInt);
                                }
                                catch (Exception ex)
                                {
                                    this.log.Append("ERROR in processing artist. Details: " + ex.ToString());
                                }
                                done = true;
                            }
                            else
                            {
                                this.SetText("Loading Possible matches for " + file[0]);
                                ChooseArtist CA = new ChooseArtist(file[0], artists, true);
                                this.updatePanel(CA);
                                // The worker blocks, polling every 1.5 s, until the ChooseArtist
                                // control changes returning from "-1".
                                while (CA.returning == "-1")
                                {
                                    Thread.Sleep(1500);
                                }
                                String clicked = CA.returning;
                                // A reply starting with "#" is a new search term. The loop repeats
                                // with the new results, and the file is renamed to that term.
                                if (clicked.Substring(0, 1) == "#")
                                {
                                    artists = search.GetArtists(clicked.Replace("#", ""));
                                    file[0] = clicked.Replace("#", "");
                                }
                                else
                                {
                                    // Any other reply is an index into artists.
                                    int i = int.Parse(clicked);
                                    String[] artistInfo = search.GetArtistInfo(artists[i].Split(';')[1],
                                                                               artists[i].Split(';')[0]);
                                    int artistInt = dm.addArtist(artistInfo[0], artistInfo[1], artistInfo[2]);
                                    try
                                    {
                                        parsedArtists.Add(file[0], artistInt);
                                    }
                                    catch (Exception ex)
                                    {
                                        this.log.Append("ERROR in adding artist to DB. Details: " + ex.ToString());
                                    }
                                    done = true;
                                }
                            }
                        }
                        else
                        {
                            // With no results the only way on is a new search term. The loop
                            // repeats until a search returns something.
                            this.SetText("Loading Possible matches for " + file[0]);
                            ChooseArtist CA = new ChooseArtist(file[0], artists, false);
                            this.updatePanel(CA);
                            while (CA.returning == "-1")
                            {
                                Thread.Sleep(1500);
                            }
                            String clicked = CA.returning;
                            if (clicked.Substring(0, 1) == "#")
                            {
                                artists = search.GetArtists(clicked.Replace("#", ""));
                                file[0] = clicked.Replace("#", "");
                            }
                        }
                    }
                    // A new search term renamed the file's artist: the other files of the name
                    // searched find it through artistLookup.
                    if (searched != file[0])
                    {
                        artistLookup[searched] = file[0];
                    }
                }
                int artistId = 0;
                // The artist may still be awaiting a choice in another worker. In that case the
                // file goes back on the queue and is tried again later.
                if (!parsedArtists.ContainsKey(file[0]))
                {
                    if (!artistLookup.ContainsKey(file[0]))
                    {
                        fileQueue.Push(file);
                    }
                    else
                    {
                        try
                        {
                            artistId = (int)parsedArtists[artistLookup[file[0]]];
                            file[0] = (String)artistLookup[file[0]];
                        }
                        catch
                        {
                            fileQueue.Push(file);
                            this.log.Append("Something weird: " + file[0]);
                        }
                    }
                }
                else
                {
                    artistId = (int)parsedArtists[file[0]];
                }
                // artistId stays 0 when the file was requeued, so nothing is stored for it on
                // this pass.
                if (artistId != 0)
                {
                    this.SetText(String.Format("Grabbing thumbnail from file {0}", file[1]));
                    String thumbFile = Config.GetFile(Config.Dir.Plugins, "Music Vids\\Thumbs\\" + file[0] + " - " + file[1] + ".jpg");
                    // -ss seeks dm.getSeconds() into the video, -vframes 1 writes a single JPEG
                    // frame, and -y overwrites an existing thumbnail.
                    String param = "-y -i \"" + file[2] + "\" -an -ss " + dm.getSeconds() + " -an -r 1 -vframes 1 -y -vcodec mjpeg -f mjpeg \"" + thumbFile + "\"";
                    Process p = new Process();
                    p.StartInfo.Arguments = param;
                    p.StartInfo.FileName = dm.getFFMPEG();
                    p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    p.Start();
                    System.Threading.Thread.Sleep(200);
                    p.Dispose();
                    this.SetText(String.Format("Adding {0} to database", file[1]));
                    dm.addSong(artistId.ToString(), file[2], file[1], "XXXX", thumbFile);
                    // Arguments are ordered max, min, value. current counts stored songs against
                    // max, this one included.
                    this.updateProgress(max, 0, Interlocked.Increment(ref current));
                }
            }
            this.SetText("Thread has stopped.");
            // Close is enabled only once all four slots read DONE.
            threads[Interlocked.Increment(ref finishedThreads) - 1] = "DONE";
            if (threads[0] == "DONE" && threads[1] == "DONE" && threads[2] == "DONE" && threads[3] == "DONE")
            {
                this.SetText("All threads completed");
                closeButton(true);
            }
        }

        /// <summary>
        /// Thread safe function to append text to the text box scanLog
        /// </summary>
        /// <param name="text">To append</param>
        private void SetText(string text)
        {
            if (this.scanLog.InvokeRequired)
            {
                // Invoke runs this on the UI thread and blocks the worker until the text is
                // appended.
                this.Invoke(new SetTextCallback(SetText), new Object[] {text});
            }
            else
            {
                this.scanLog.Text += text + "\r\n";
                scanLog.SelectionStart = scanLog.Text.Length;
                scanLog.ScrollToCaret();
            }
        }

        /// <summary>
        /// Thread safe function to pop the next file from fileQueue
        /// </summary>
        /// <returns>The file, or null when the queue is empty</returns>
        private String[] popFile()
        {
            // The count check and the pop hold the queue's lock together, so two workers can't
            // both take the last file.
            lock (fileQueue.SyncRoot)
            {
                return fileQueue.Count != 0 ? (String[])fileQueue.Pop() : null;
            }
        }

        /// <summary>
        /// Thread safe function to mark an artist searched in artistStack
        /// </summary>
        /// <param name="artist">Artist name</param>
        /// <returns>True only for the first worker to meet this artist</returns>
        private bool claimArtist(String artist)
        {
            lock (artistStack)
            {
                if (artistStack.Contains(artist))
                    return false;
                artistStack.Push(artist);
                return true;
            }
        }

        /// <summary>
        /// Thread safe function to add UserControl to pnlApproval
        /// </summary>
        /// <param name="UC">UserControl to add</param>
        private void updatePanel(UserControl UC)
        {
            if (this.pnlApproval.InvokeRequired)
            {
                this.Invoke(new updatePanelCallback(updatePanel), new Object[] { UC });
            }
            else
            {
                this.pnlApproval.Controls.Add(UC);
            }
        }

        /// <summary>
        /// Thread safe function to update progress bar
        /// </summary>
        /// <param name="max">Max</param>
        /// <param name="min">Min</param>
        /// <param name="value">Current value</param>
        private void updateProgress(int max, int min, int value)
        {
            if (this.progress.InvokeRequired)
            {
                this.Invoke(new ProgressCallback(updateProgress), new Object[] { max, min, value });
            }
            else
            {
                // ProgressBar throws ArgumentOutOfRangeException when Value lies outside
                // Minimum..Maximum.
                this.progress.Maximum = max;
                this.progress.Minimum = min;
                this.progress.Value = value;
            }
        }

        /// <summary>
        /// Thread Safe function to change status of closeButton
        /// </summary>
        /// <param name="enabled">Status of button, true if enabled</param>
        private void closeButton(bool enabled)
        {
            // All controls share the form's thread, so pnlApproval answers for button2 too.
            if (this.pnlApproval.InvokeRequired)
            {
                this.Invoke(new closeButtonCallback(closeButton), new Object[] { enabled });
            }
            else
            {
                this.button2.Enabled = enabled;
            }
        }

        /// <summary>
        /// Finds all file in the specified watch folders and adds them to the fileQueue
        /// </summary>
        public void loadFiles()
        {
            String tmp = dm.cleanUp();
            SetText("Cleaning up: " + tmp);
            SetText("Loading files from watch folders. Please wait");
            log.Append("Running DB cleanup, Result: " + tmp);
            // Synchronized lets the four workers pop and push on the one stack.
            fileQueue = Stack.Synchronized(MPMusicVids.Importer.Scan.getStack());
            object[] files = fileQueue.ToArray();
            // Counts only files not yet stored. For example, 10 found with 3 already stored gives
            // max 7, the progress bar's full value.
            max = 0;
            for (int i = 0; i < fileQueue.Count; i++)
            {
                String[] file = (String[])files[i];
                if (!dm.Contains(file[2]))
                    max++;
            }
            tmp = "Rescan found " + fileQueue.Count + " files: " + max + " new files";
            updateProgress(max, 0, 0);
            log.Append(tmp);
            SetText(tmp);
            // Starts one worker per threads slot, one second apart. The count must match the DONE
            // check in readFiles.
            for (int i = 0; i < threads.Length; i++)
            {
                new Thread(this.readFiles).Start();
                Thread.Sleep(1000);
            }
            
        }

        /// <summary>
        /// On button1 click
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Workers read stop only after popping a file. One waiting on a choice in pnlApproval
            // keeps waiting until that choice is made.
            stop = true;
            SetText("User cancelled. Threads will stop at earliest opportunity");
        }

        /// <summary>
        /// On button2 click, closes the form
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        #endregion

    }
}
