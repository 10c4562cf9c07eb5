// Stand-in for the product's back office server that the update and feedback clients post to
// (/Backoffice/update, /Backoffice/feedback). The clients reach it through their proxy setting.
// Usage: mono Backoffice.exe PORT RELEASES_FILE FEEDBACK_FOLDER
// RELEASES_FILE: one release a line, "ProductId;Version;Build;yyyy-MM-dd;DownloadLink" (# = comment).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Backoffice
{
    public static class Program
    {
        static readonly XNamespace UpdateNs = "http://updates.example/SOFTWARE_UPDATE_SERVICE";
        static int s_iReceived;

        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: Backoffice.exe PORT RELEASES_FILE FEEDBACK_FOLDER");
                return 2;
            }
            Directory.CreateDirectory(args[2]);
            HttpListener listener = new HttpListener();
            // "*" takes every host name: proxied requests name the product's hosts in their URI.
            listener.Prefixes.Add("http://*:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Backoffice stand-in listening on port " + args[0]);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Handle(ctx, args[1], args[2]);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    ctx.Response.StatusCode = 500;
                    ctx.Response.Close();
                }
            }
        }

        static void Handle(HttpListenerContext ctx, string strReleases, string strFolder)
        {
            string strBody;
            using (StreamReader reader = new StreamReader(ctx.Request.InputStream))
                strBody = reader.ReadToEnd();
            string strPath = ctx.Request.Url.AbsolutePath;
            Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url);
            byte[] abAnswer = new byte[0];

            if (strPath == "/Backoffice/update")
            {
                XElement request = XElement.Parse(strBody);
                string strProduct = (string)request.Elements().FirstOrDefault(e => e.Name.LocalName == "ProductId");
                int iBuild = (int)request.Elements().First(e => e.Name.LocalName == "ProductBuild");
                string[] newest = File.ReadAllLines(strReleases)
                    .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                    .Select(l => l.Split(';'))
                    .Where(f => f[0] == strProduct)
                    .OrderByDescending(f => int.Parse(f[2])).FirstOrDefault();
                // a newer build than the one asked about is answered; else the body stays empty
                if (newest != null && int.Parse(newest[2]) > iBuild)
                {
                    XElement response = new XElement(UpdateNs + "CompactUpdateResponse",
                        new XElement(UpdateNs + "ProductVersion", newest[1]),
                        new XElement(UpdateNs + "ProductBuild", newest[2]),
                        new XElement(UpdateNs + "ReleaseDate", DateTime.Parse(newest[3]).ToString("s")),
                        new XElement(UpdateNs + "DownloadLink", newest[4]));
                    abAnswer = System.Text.Encoding.UTF8.GetBytes(response.ToString());
                    ctx.Response.ContentType = "text/xml";
                }
            }
            else if (strPath == "/Backoffice/feedback")
            {
                XElement.Parse(strBody);
                string strFile = Path.Combine(strFolder, string.Format("feedback-{0:yyyyMMdd-HHmmss}-{1}.xml",
                    DateTime.Now, ++s_iReceived));
                File.WriteAllText(strFile, strBody);
                Console.WriteLine("stored " + strFile);
            }
            else
            {
                ctx.Response.StatusCode = 404;
            }
            ctx.Response.ContentLength64 = abAnswer.Length;
            ctx.Response.OutputStream.Write(abAnswer, 0, abAnswer.Length);
            ctx.Response.Close();
        }
    }
}
