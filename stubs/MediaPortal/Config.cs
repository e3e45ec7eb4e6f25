// Stand-in for the host's MediaPortal.Configuration.Config: a folder per Dir under the running program's folder.
using System;
using System.IO;

namespace MediaPortal.Configuration
{
    public static class Config
    {
        public enum Dir { Config, Database, Log, Plugins }

        public static string GetFile(Dir path, string fileName)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.ToString());
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
