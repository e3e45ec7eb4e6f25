// Stand-in for the host's configuration program: loads MPMusicVids.dll from its own folder and opens each plug-in's setup.
using System;
using System.IO;
using System.Reflection;
using MediaPortal.GUI.Library;

namespace MediaPortal
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MPMusicVids.dll"));
            foreach (Type type in plugin.GetTypes())
            {
                if (typeof(ISetupForm).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    ((ISetupForm)Activator.CreateInstance(type)).ShowPlugin();
                }
            }
        }
    }
}
