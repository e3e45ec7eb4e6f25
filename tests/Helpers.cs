using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MediaPortal.Configuration;
using Xunit;
using Timer = System.Windows.Forms.Timer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MPMusicVids.Tests
{
    /// <summary>
    /// The artist service's stand-in on a free port of this machine, and the settings pointed at it.
    /// </summary>
    static class Service
    {
        static string url;

        public static void Start()
        {
            if (url == null)
            {
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
                free.Stop();
                new Thread(() => ArtistService.Program.Main(new[] { url })) { IsBackground = true }.Start();
                Thread.Sleep(1000);
            }
            Set("url", url);
        }

        public static void Set(string name, string value)
        {
            string file = Config.GetFile(Config.Dir.Config, "MusicVids.xml");
            XmlDocument settings = new XmlDocument();
            settings.Load(file);
            settings.DocumentElement[name].InnerText = value;
            settings.Save(file);
        }
    }

    /// <summary>
    /// Drives the plug-in's forms as a user would: a timer on the UI thread runs each step until it
    /// returns true, then the next; after the last, or on a failure or timeout, open forms are closed.
    /// </summary>
    static class UI
    {
        public static void Run(Action open, params Func<bool>[] steps)
        {
            int step = 0;
            Exception failure = null;
            DateTime end = DateTime.Now.AddSeconds(90);
            Timer timer = new Timer { Interval = 250 };
            timer.Tick += delegate
            {
                try
                {
                    if (step < steps.Length && DateTime.Now < end)
                    {
                        step += steps[step]() ? 1 : 0;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                timer.Stop();
                foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                {
                    form.Close();
                }
            };
            timer.Start();
            open();
            timer.Dispose();
            if (failure != null)
            {
                throw failure;
            }
            Assert.Equal(steps.Length, step);
        }

        public static T Find<T>(string form, string control) where T : Control
        {
            Form open = Application.OpenForms[form];
            return open == null ? null : (T)open.Controls.Find(control, true).FirstOrDefault();
        }

        /// <summary>
        /// Clicks once the timer's step has returned, so a dialog that the click opens doesn't hold it.
        /// </summary>
        public static void Click(Button button)
        {
            button.BeginInvoke(new Action(button.PerformClick));
        }
    }
}
