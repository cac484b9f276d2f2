// Stand-in for the update server at ConfigXml.WebServerAddr (GetXml.aspx and the OCU package
// folder); used because that server cannot be had here. It listens on 127.0.0.1 only and
// computes its answers from a data folder:
//   <brand>.model.xml   the model list of a brand (DOC/MODEL_DB/MODEL)
//   packages.xml        every package of every brand and channel (DOC/PACKAGES/PACKAGE)
//   OCU/<package>/      the text files a package holds; the archive is made by 7z on request
//   any other file      served as it is (device.1.8.8.xml)
// Usage: UpdateServer <port> <data folder>
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace UpdateServer
{
    class Program
    {
        static string DataPath;

        static int Main(string[] args)
        {
            DataPath = Path.GetFullPath(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/ with data " + DataPath);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
            byte[] body = null;
            try
            {
                if (path.Equals("GetXml.aspx", StringComparison.OrdinalIgnoreCase))
                    body = GetXml(ctx.Request.QueryString["U"], ctx.Request.QueryString["C"],
                        ctx.Request.QueryString["T"], ctx.Request.QueryString["R"]);
                else
                    body = GetFile(path);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                ctx.Response.StatusCode = 500;
            }
            if (body == null && ctx.Response.StatusCode == 200)
                ctx.Response.StatusCode = 404;
            Console.WriteLine("{0} {1}", ctx.Response.StatusCode, ctx.Request.Url.PathAndQuery);
            if (body != null)
            {
                // The program never closes its responses; Mono frees the connection (two per
                // server) at the end of a chunked body, not at the end of a sized one.
                ctx.Response.SendChunked = true;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
            }
            ctx.Response.Close();
        }

        // U=<brand>: latest package of each model and channel of that brand; no U: of all brands.
        // U=<brand>&C=M: the brand's model list. C=R&T=<model>&R=<channel>: every release of that
        // model on that channel. An unknown brand is not found (404); an unknown model has no
        // releases.
        static byte[] GetXml(string brand, string command, string model, string channel)
        {
            XmlDocument catalog = new XmlDocument();
            catalog.Load(Path.Combine(DataPath, "packages.xml"));
            XmlDocument answer = new XmlDocument();
            XmlElement doc = answer.CreateElement("DOC");
            doc.SetAttribute("date", catalog.DocumentElement.GetAttribute("date"));
            answer.AppendChild(doc);

            if (command == "R")
            {
                XmlElement releases = answer.CreateElement("RELEASES");
                doc.AppendChild(releases);
                foreach (XmlElement package in catalog.SelectNodes("/DOC/PACKAGES/PACKAGE"))
                {
                    if (package.GetAttribute("target") != model || package.GetAttribute("release") != channel)
                        continue;
                    XmlElement release = answer.CreateElement("RELEASE");
                    release.SetAttribute("target", model);
                    release.SetAttribute("release", channel);
                    release.SetAttribute("version", string.Join(".", Version(package)));
                    release.SetAttribute("filename", "OCU/" + package.GetAttribute("name"));
                    releases.AppendChild(release);
                }
                return Encoding.UTF8.GetBytes(answer.OuterXml);
            }

            List<string> models = null;
            if (brand != null)
            {
                string modelFile = Path.Combine(DataPath, brand + ".model.xml");
                if (!File.Exists(modelFile))
                    return null;
                if (command == "M")
                    return File.ReadAllBytes(modelFile);
                XmlDocument modelDoc = new XmlDocument();
                modelDoc.Load(modelFile);
                models = new List<string>();
                foreach (XmlElement m in modelDoc.SelectNodes("/DOC/MODEL_DB/MODEL"))
                    models.Add(m.GetAttribute("name"));
            }

            // The program keeps one package per model and channel, so only the latest is sent.
            Dictionary<string, XmlElement> latest = new Dictionary<string, XmlElement>();
            foreach (XmlElement package in catalog.SelectNodes("/DOC/PACKAGES/PACKAGE"))
            {
                if (models != null && !models.Contains(package.GetAttribute("target")))
                    continue;
                string key = package.GetAttribute("target") + "/" + package.GetAttribute("release");
                if (!latest.ContainsKey(key) || Newer(package, latest[key]))
                    latest[key] = package;
            }
            XmlElement packages = answer.CreateElement("PACKAGES");
            doc.AppendChild(packages);
            foreach (XmlElement package in latest.Values)
                packages.AppendChild(answer.ImportNode(package, true));
            return Encoding.UTF8.GetBytes(answer.OuterXml);
        }

        // A package name is <brand>.<model>.<channel>.<M>.<m>.<r>.<b>.<yyyy>.<mmdd>.<ext>; the
        // program reads the version from parts 3 to 6.
        static string[] Version(XmlElement package)
        {
            string[] parts = package.GetAttribute("name").Split('.');
            return new string[] { parts[3], parts[4], parts[5], parts[6] };
        }

        static bool Newer(XmlElement a, XmlElement b)
        {
            string[] va = Version(a), vb = Version(b);
            for (int i = 0; i < 4; i++)
            {
                if (int.Parse(va[i]) != int.Parse(vb[i]))
                    return int.Parse(va[i]) > int.Parse(vb[i]);
            }
            return false;
        }

        // A file of the data folder; a package archive is made by 7z from the folder of that name.
        static byte[] GetFile(string path)
        {
            string file = Path.Combine(DataPath, path);
            if (File.Exists(file))
                return File.ReadAllBytes(file);
            if (!Directory.Exists(file))
                return null;

            string work = Path.Combine(Path.GetTempPath(), "UpdateServer." + Guid.NewGuid().ToString("N"));
            string archive = Path.Combine(work, Path.GetFileName(file));
            Directory.CreateDirectory(work);
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "7z";
                p.StartInfo.Arguments = "a -bd \"" + archive + "\" .";
                p.StartInfo.WorkingDirectory = file;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                // 7z is stopped if it has not ended in two minutes, so that every request is answered.
                using (new Timer(_ => { try { p.Kill(); } catch (InvalidOperationException) { } }, null, 120000, Timeout.Infinite))
                {
                    p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }
                return p.ExitCode == 0 ? File.ReadAllBytes(archive) : null;
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }
    }
}
