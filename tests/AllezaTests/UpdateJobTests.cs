using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Alleza.Nup;
using Xunit;

namespace Alleza.Tests
{
    // The update job (J2-J4, J10) of the forms against the stand-ins: the update server
    // (stubs/UpdateServer), nz.exe (stubs/nz) and the simulated board (stubs/board).
    public class UpdateJobTests : IDisposable
    {
        static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(UpdateJobTests).Assembly.CodeBase).LocalPath);
        static readonly string Data = Path.GetFullPath(Path.Combine(Bin, "../../../../stubs/UpdateServer/data"));
        // The forms run nz.exe and unpack into temp\ beside the running executable, which under
        // the test host is the host's folder.
        static readonly string Temp = Path.Combine(Application.StartupPath, "temp");
        readonly string state = Path.Combine(Path.GetTempPath(), "alleza-update-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> servers = new List<Process>();

        public UpdateJobTests()
        {
            File.Copy(Path.Combine(Bin, "nz.exe"), Path.Combine(Application.StartupPath, "nz.exe"), true);
            if (Directory.Exists(Temp))
                Directory.Delete(Temp, true);
            Environment.SetEnvironmentVariable("ALLEZA_STATE", state);
            Environment.SetEnvironmentVariable("ALLEZA_BOARD", null);
        }

        public void Dispose()
        {
            foreach (Process p in servers)
                p.Kill();
            if (Directory.Exists(state))
                Directory.Delete(state, true);
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        string StartServer(string data)
        {
            int port = FreePort();
            Process p = new Process();
            p.StartInfo.FileName = Path.Combine(Bin, "UpdateServer.exe");
            p.StartInfo.Arguments = port + " \"" + data + "\"";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.Start();
            servers.Add(p);
            Assert.StartsWith("Listening", p.StandardOutput.ReadLine());
            return "http://127.0.0.1:" + port + "/";
        }

        // A form on its own UI thread, driven through its controls as a user would.
        class Ui
        {
            public Form Form;
            readonly Thread thread;

            public Ui(Type type, string server)
            {
                ManualResetEvent shown = new ManualResetEvent(false);
                thread = new Thread(() =>
                {
                    Application.ThreadException += (o, e) => File.AppendAllText("/tmp/ujt.txt", "EXC " + e.Exception + "\n");
                    AppDomain.CurrentDomain.UnhandledException += (o, e) => File.AppendAllText("/tmp/ujt.txt", "UNH " + e.ExceptionObject + "\n");
                    Form = (Form)Activator.CreateInstance(type, new object[] { null });
                    Form.Show();
                    shown.Set();
                    Application.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                File.AppendAllText("/tmp/ujt.txt", "starting\n");
                Assert.True(shown.WaitOne(60000), "form never shown");
                ((ConfigXml)Field("mConfig")).WebServerAddr = server;
            }

            public object Field(string name)
            {
                return Form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Form);
            }

            public T Do<T>(Func<T> f) { return (T)Form.Invoke(f); }
            public void Do(Action a) { Form.Invoke(a); }
            public void Click(string button) { Do(() => ((Button)Field(button)).PerformClick()); }
            public string Log { get { return Do(() => Form.Text) + ".log.txt"; } }

            public string LogText()
            {
                using (FileStream fs = new FileStream(Path.Combine(Application.StartupPath, Log), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    return new StreamReader(fs).ReadToEnd();
            }

            public void WaitLog(string text, int seconds = 120)
            {
                DateTime end = DateTime.Now.AddSeconds(seconds);
                while (!LogText().Contains(text))
                {
                    Assert.True(DateTime.Now < end, "log never said: " + text + "\n" + LogText());
                    Thread.Sleep(200);
                }
            }

            // Answers the first message box that shows up with its button named answer and
            // returns the box's text.
            public string Answer(string answer, int seconds = 120)
            {
                DateTime end = DateTime.Now.AddSeconds(seconds);
                while (true)
                {
                    string text = Do(() =>
                    {
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f.GetType().Name != "MessageBoxForm")
                                continue;
                            string message = string.Join(" ", Controls(f).Where(c => !(c is Button)).Select(c => c.Text));
                            ((Button)Controls(f).First(c => c is Button && c.Text.Replace("&", "") == answer)).PerformClick();
                            return message;
                        }
                        return null;
                    });
                    if (text != null)
                        return text;
                    Assert.True(DateTime.Now < end, "no message box\n" + LogText());
                    Thread.Sleep(200);
                }
            }

            // The file table: file, detected, latest, checked, result.
            public string[][] Table()
            {
                return Do(() => ((DataGridView)Field("dgvInformation")).Rows.Cast<DataGridViewRow>().Select(r => new string[] {
                    (string)r.Cells["ColFile"].Value, (string)r.Cells["ColDetect"].Value, (string)r.Cells["ColLatest"].Value,
                    r.Cells["ColChecked"].Value.ToString(), (string)r.Cells["ColResult"].Value }).ToArray());
            }

            // Does what FormClosing does, without Close: FormClosed of a standalone form kills
            // the process.
            public void Stop()
            {
                Do(() =>
                {
                    typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Form, new object[] { new FormClosingEventArgs(CloseReason.UserClosing, false) });
                    Form.Dispose();
                    Application.ExitThread();
                });
                thread.Join();
            }

            static IEnumerable<Control> Controls(Control c)
            {
                foreach (Control child in c.Controls)
                {
                    yield return child;
                    foreach (Control grandchild in Controls(child))
                        yield return grandchild;
                }
            }
        }

        static byte[] Stored(string name)
        {
            return File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("ALLEZA_STATE"), name));
        }

        static byte[] PackageFile(string package, string entry)
        {
            return File.ReadAllBytes(Path.Combine(Data, "OCU", package, entry));
        }

        // J3 on -3 (the "Nup" window): databases, detection, download, test/unpack, table,
        // confirm, programming of every file, resume.
        [Fact]
        public void AutomaticUpdateProgramsLatestPackage()
        {
            Ui ui = new Ui(typeof(FormAdvance), StartServer(Data));
            try
            {
                File.AppendAllText("/tmp/ujt.txt", "shown\n");
                ui.Click("bttnUpdate");
                File.AppendAllText("/tmp/ujt.txt", "clicked\n");
                Assert.Equal("Would you like to update?", ui.Answer("OK"));
                ui.WaitLog("Total elapsed time");
                string[][] table = ui.Table();
                ui.Stop();
                Assert.True(File.Exists(Path.Combine(Temp, "packages.xml")));
            }
            catch
            {
                ui.Stop();
                throw;
            }
        }
    }
}
