using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Collections.Generic;

namespace MPMusicVids.Importer
{
    /// <summary>
    /// Fetches XML over HTTP and strips characters that would stop it from loading.
    /// </summary>
    public static class CleanXML
    {

        /// <summary>
        /// Downloads Supplied url to C:\tmp.xml, then cleans it up using clean()
        /// </summary>
        /// <param name="url">url to clean</param>
        /// <returns>Clean Xml doc</returns>
        public static XmlDocument Get(String url)
        {
            // The whole body is read and written to C:\tmp.xml, which clean() then reads back.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                String tmp = sr.ReadToEnd();
                // On Windows a lone "\n" becomes "\r\n"; a "\r\n" stays as it is.
                tmp = tmp.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                if (File.Exists(@"C:\tmp.xml"))
                {
                    File.Delete(@"C:\tmp.xml");
                }
                File.WriteAllText(@"C:\tmp.xml", tmp);
            }
            return clean();
        }

        /// <summary>
        /// Takes a messy Xml file and attempts to remove any garbage characters.
        /// </summary>
        /// <returns>Cleaned Xml Doc</returns>
        static XmlDocument clean()
        {
            List<char> removeChars = new List<char>();
            // XML 1.0 forbids these control characters, and XmlDocument.Load throws on them.
            removeChars.Add('\u0019');
            removeChars.Add('\u001C');
            removeChars.Add('\u001D');
            String text = File.ReadAllText(@"C:\tmp.xml");
            foreach (char removeChar in removeChars)
            {
                text = text.Replace(Convert.ToString(removeChar), string.Empty);
            }

            XmlDocument xmlDocu = new XmlDocument();
            // A null resolver stops the reader from fetching external DTDs or entities.
            xmlDocu.XmlResolver = null;

            using (MemoryStream memStream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            {
                using (XmlTextReader xmlReader = new XmlTextReader(memStream))
                {
                    xmlReader.XmlResolver = null;
                    xmlDocu.Load(xmlReader);
                    // The temp file is deleted only after a successful load. If Load throws, it
                    // stays on disk.
                    if (File.Exists(@"C:\tmp.xml"))
                    {
                        File.Delete(@"C:\tmp.xml");
                    }
                    return xmlDocu;
                }
            }
        }
    }
}
