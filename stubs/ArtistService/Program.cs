// Stand-in for the online artist database: a small HttpListener that answers the Last.fm web API 2.0
// methods artist.search and artist.getinfo in XML, from artists.txt beside it (name|mbid|bio per line),
// and serves each artist's image as a blank placeholder JPEG.
// Start: mono ArtistService.exe http://127.0.0.1:PORT/
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;

namespace ArtistService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args[0];
            string[][] artists = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "artists.txt"), Encoding.UTF8)
                .Where(line => line.Trim() != "").Select(line => line.Split('|')).ToArray();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Artist service listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // Last.fm refuses a request without a valid api_key (error 10); this stub never
                // reads api_key, so any key gets an answer.
                string method = context.Request.QueryString["method"];
                string artist = context.Request.QueryString["artist"] ?? "";
                string mbid = context.Request.QueryString["mbid"] ?? "";
                byte[] body;
                if (context.Request.Url.AbsolutePath.EndsWith(".jpg"))
                {
                    context.Response.ContentType = "image/jpeg";
                    body = placeholder();
                }
                else
                {
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(answer(artists, prefix, method, artist, mbid));
                }
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static string answer(string[][] artists, string prefix, string method, string artist, string mbid)
        {
            string failed = "<lfm status=\"failed\"><error code=\"6\">The artist you supplied could not be found</error></lfm>";
            if (method == "artist.search")
            {
                // An exact name first, then the names that contain the term.
                string[][] matches = artists.Where(a => artist != "" && a[0].IndexOf(artist, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderBy(a => a[0].Equals(artist, StringComparison.OrdinalIgnoreCase) ? 0 : 1).ToArray();
                if (matches.Length == 0)
                {
                    return failed;
                }
                StringBuilder xml = new StringBuilder("<lfm status=\"ok\"><results><artistmatches>");
                foreach (string[] a in matches)
                {
                    xml.Append("<artist><name>" + SecurityElement.Escape(a[0]) + "</name><mbid>" + a[1] + "</mbid></artist>");
                }
                return xml.Append("</artistmatches></results></lfm>").ToString();
            }
            if (method == "artist.getinfo")
            {
                string[] found = artists.FirstOrDefault(a => mbid != "" ? a[1] == mbid : a[0].Equals(artist, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    return failed;
                }
                // The bio goes out as it is stored, control characters and all.
                return "<lfm status=\"ok\"><artist><name>" + SecurityElement.Escape(found[0]) + "</name><mbid>" + found[1] + "</mbid>" +
                       "<image size=\"extralarge\">" + prefix + "images/" + Uri.EscapeDataString(found[0]) + ".jpg</image>" +
                       "<bio><summary>" + SecurityElement.Escape(found[2]) + "</summary></bio></artist></lfm>";
            }
            return failed;
        }

        static byte[] placeholder()
        {
            using (Bitmap image = new Bitmap(64, 64))
            using (MemoryStream jpeg = new MemoryStream())
            {
                image.Save(jpeg, ImageFormat.Jpeg);
                return jpeg.ToArray();
            }
        }
    }
}
