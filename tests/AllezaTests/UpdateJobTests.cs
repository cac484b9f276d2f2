using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Alleza.Nup;
using Xunit;

namespace Alleza.Tests
{
    // The update job of the forms, from a click on Update, against the stand-ins:
    // the update server (stubs/UpdateServer on its sample data), nz.exe (stubs/nz) and the
    // simulated board (stubs/board), whose programmed contents are read back at the end.
    public class UpdateJobTests : IDisposable
    {
        static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(UpdateJobTests).Assembly.CodeBase).LocalPath);
        static readonly string Data = Path.GetFullPath(Path.Combine(Bin, "../../../../stubs/UpdateServer/data"));
        const string Latest = "selrerex.SX-310.RTM.2.2.0.0.2024.0502.zip";
        // The forms run nz.exe and unpack into temp\ beside the running program, which here is
        // the test host.
        static readonly string Temp = Path.Combine(Application.StartupPath, "temp");
        readonly string work = Path.Combine(Path.GetTempPath(), "alleza-update-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> servers = new List<Process>();
        Ui ui;

        public UpdateJobTests()
        {
            File.Copy(Path.Combine(Bin, "nz.exe"), Path.Combine(Application.StartupPath, "nz.exe"), true);
            if (Directory.Exists(Temp))
                Directory.Delete(Temp, true);
            Directory.CreateDirectory(work);
            Environment.SetEnvironmentVariable("ALLEZA_STATE", Path.Combine(work, "board"));
            Environment.SetEnvironmentVariable("ALLEZA_BOARD", null);
        }

        public void Dispose()
        {
            if (ui != null)
                ui.Stop();
            foreach (Process p in servers)
                p.Kill();
            Environment.SetEnvironmentVariable("ALLEZA_STATE", null);
            Environment.SetEnvironmentVariable("ALLEZA_BOARD", null);
            Directory.Delete(work, true);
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
            Task<string> listening = p.StandardOutput.ReadLineAsync();
            Assert.True(listening.Wait(20000), "the update server did not start");
            Assert.StartsWith("Listening", listening.Result);
            return "http://127.0.0.1:" + port + "/";
        }

        // A board like the default one, where each given line replaces the line that starts with
        // the same two words; a line ending in " -" drops it.
        void Board(params string[] lines)
        {
            Func<string, string> key = l => string.Join(" ", l.Split(' ').Take(2));
            string file = Path.Combine(work, "board.txt");
            File.WriteAllLines(file, File.ReadAllLines(Path.Combine(Bin, "board.txt"))
                .Select(l => lines.FirstOrDefault(n => key(n) == key(l)) ?? l).Where(l => !l.EndsWith(" -")));
            Environment.SetEnvironmentVariable("ALLEZA_BOARD", file);
        }

        // A copy of the sample data, changed for the case.
        string ChangedData(Action<string> change)
        {
            string data = Path.Combine(work, "data");
            foreach (string f in Directory.GetFiles(Data, "*", SearchOption.AllDirectories))
            {
                string to = data + f.Substring(Data.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            change(data);
            return data;
        }

        static void AssertNothingProgrammed()
        {
            string state = Environment.GetEnvironmentVariable("ALLEZA_STATE");
            Assert.False(Directory.Exists(state) && Directory.GetFiles(state).Any());
        }

        static void AssertProgrammed(string package, string mcu, string fpga, string cpld, string pmd)
        {
            string state = Environment.GetEnvironmentVariable("ALLEZA_STATE");
            string[,] images = { { "str911fam46.flash0.bin", mcu }, { "tap1.bin", fpga }, { "tap2.bin", cpld }, { "tap3.bin", pmd } };
            for (int i = 0; i < 4; i++)
                Assert.Equal(File.ReadAllBytes(Path.Combine(Data, "OCU", package, images[i, 1])), File.ReadAllBytes(Path.Combine(state, images[i, 0])));
        }

        // The server address is the program's appSettings entry WebServerAddr.
        [Fact]
        public void ServerAddressComesFromAppSettings()
        {
            string config = Path.Combine(work, "AllezaNup.exe.config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"WebServerAddr\" value=\"http://127.0.0.1:8080/\" /></appSettings></configuration>");
            AppDomain domain = AppDomain.CreateDomain("config", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("server", new ConfigXml().WebServerAddr));
                Assert.Equal("http://127.0.0.1:8080/", domain.GetData("server"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        // From Update: databases into temp\, detection, download, test and unpack, the table
        // of detected and latest versions, the confirm, every file programmed, resume.
        [Theory]
        [InlineData(typeof(FormAdvance), "selrerex.SX-310.RTM.2.2.0.0.2024.0502.zip", "SX-310", "2.2.0.0", "1.5.0.0", "1.0.4.0")]
        [InlineData(typeof(FormRalrerio), "ralrerio.RL-500.RTM.3.0.0.2.2024.0418.zip", "RL-500", "3.0.0.2", "1.5.0.0", "1.0.4.0")]
        public void AutomaticUpdateProgramsTheLatestPackage(Type form, string package, string model, string mcu, string fpga, string cpld)
        {
            ui = new Ui(form, StartServer(Data));
            ui.Click("bttnUpdate");
            Assert.Equal("Would you like to update?", ui.Answer("OK", () =>
            {
                Assert.Equal(new[] {
                    new[] { model + ".fw.MCU.RTM." + mcu + ".bin", "2.1.0.5", mcu, "True" },
                    new[] { model + ".fpga.xc3s200anft256_fpga.RTM." + fpga + ".bit", "1.4.0.2", fpga, "True" },
                    new[] { model + ".cpld.epm240_cpld.RTM." + cpld + ".pof", "1.0.3.0", cpld, "True" },
                    new[] { model + ".pmd.GAMMA.RTM.1.3.0.14.bit", "1.3.0.12", "1.3.0.14", "True" } }, ui.Table(4));
            }));
            ui.WaitLog("Total elapsed time");
            Assert.All(ui.Table(5), row => Assert.Equal("Completed", row[4]));
            foreach (string db in new[] { "packages.xml", "model.xml", "device.1.8.8.xml", package })
                Assert.True(File.Exists(Path.Combine(Temp, db)), db);
            if (form == typeof(FormAdvance))
                foreach (string db in new[] { "marshall.model.xml", "ralrerio.model.xml", "dravonix.model.xml", "ixrino.model.xml" })
                    Assert.True(File.Exists(Path.Combine(Temp, db)), db);
            AssertProgrammed(package, model + ".fw.MCU.RTM." + mcu + ".bin", model + ".fpga.xc3s200anft256_fpga.RTM." + fpga + ".bit",
                model + ".cpld.epm240_cpld.RTM." + cpld + ".pof", model + ".pmd.GAMMA.RTM.1.3.0.14.bit");
        }

        // The channel buttons pick the package of that channel.
        [Theory]
        [InlineData("radioButtonRC", "selrerex.SX-310.RC.2.3.0.1.2024.0520.zip", "2.3.0.1")]
        [InlineData("radioButtonBeta", "selrerex.SX-310.BETA.2.4.0.0.2024.0601.zip", "2.4.0.0")]
        public void ReleaseChannelPicksItsPackage(string button, string package, string mcu)
        {
            ui = new Ui(typeof(FormAdvance), StartServer(Data));
            ui.Do(() => ((RadioButton)ui.Field(button)).Checked = true);
            ui.Click("bttnUpdate");
            ui.Answer("Cancel", () => Assert.Equal(mcu, ui.Table(4)[0][2]));
            Assert.True(File.Exists(Path.Combine(Temp, package)));
        }

        // Manual, a model and a release from the server's list, then Update programs that
        // release whatever the board holds.
        [Fact]
        public void ManualUpdateProgramsTheChosenRelease()
        {
            ui = new Ui(typeof(FormAdvance), StartServer(Data));
            ChooseRelease("2.1.0.6");
            ui.Click("bttnUpdate");
            ui.Answer("OK", () => Assert.All(ui.Table(4), row => Assert.Equal("Unknown", row[1])));
            ui.WaitLog("Total elapsed time");
            AssertProgrammed("selrerex.SX-310.RTM.2.1.0.6.2024.0212.zip", "SX-310.fw.MCU.RTM.2.1.0.6.bin",
                "SX-310.fpga.xc3s200anft256_fpga.RTM.1.4.0.3.bit", "SX-310.cpld.epm240_cpld.RTM.1.0.3.1.pof", "SX-310.pmd.GAMMA.RTM.1.3.0.12.bit");
        }

        void ChooseRelease(string version)
        {
            ui.Do(() => ((CheckBox)ui.Field("checkBoxManual")).Checked = true);
            ui.Do(() => ((ComboBox)ui.Field("comboBoxModelList")).SelectedItem = "SX-310");
            Assert.Equal(new[] { "2.0.0.0", "2.1.0.6", "2.2.0.0" }, ui.Do(() => ((ComboBox)ui.Field("comboBoxVersion")).Items.Cast<string>().ToArray()));
            ui.Do(() => ((ComboBox)ui.Field("comboBoxVersion")).SelectedItem = version);
        }

        // An old release without the model's FPGA, CPLD and PMD files is refused, and nothing is
        // programmed.
        [Fact]
        public void IncompatibleReleaseIsRefused()
        {
            ui = new Ui(typeof(FormAdvance), StartServer(Data));
            ChooseRelease("2.0.0.0");
            ui.Click("bttnUpdate");
            ui.WaitLog("Error: RTM 2.0.0.0. Package is not compatible with the SX-310");
            AssertNothingProgrammed();
        }

        // Version comparison: a board that already holds the latest versions needs no update.
        [Fact]
        public void UpToDateBoardIsNotProgrammed()
        {
            Board("ver MAIN Firmware 2.2.0.0", "ver FPGA DevID xc3s200anft256_fpga Ver: 1.5.0.0 Rel: R104 DNA: 5f3a9c21d0e4b788",
                "ver CPLD DevID epm240_cpld Ver: 1.0.4.0 Rel: R104 DNA: 2c81d6e09b47a351", "ccm 0x06 14");
            ui = new Ui(typeof(FormAdvance), StartServer(Data));
            ui.Click("bttnUpdate");
            ui.WaitLog("This version is already the most recent version");
            Assert.All(ui.Table(4), row => Assert.Equal("False", row[3]));
        }

        // A package that fails nz.exe's test is deleted and not unpacked.
        [Fact]
        public void CorruptPackageIsDeleted()
        {
            Directory.CreateDirectory(Temp);
            File.WriteAllText(Path.Combine(Temp, Latest), "PK not a zip archive");
            ui = new Ui(typeof(FormAdvance), StartServer(Data));
            ui.Click("bttnUpdate");
            ui.WaitLog("Zip Error code:ErrorFatal");
            // The worker deletes the package just after it logs the error.
            ui.Until(() => File.Exists(Path.Combine(Temp, Latest)) ? null : "deleted");
        }

        // A package that unpacks without one of its files is deleted and reported, nothing is
        // programmed, and Update is ready again.
        [Fact]
        public void PackageMissingAFileIsNotProgrammed()
        {
            ui = new Ui(typeof(FormAdvance), StartServer(ChangedData(d => File.Delete(Path.Combine(d, "OCU", Latest, "SX-310.pmd.GAMMA.RTM.1.3.0.14.bit")))));
            ui.Click("bttnUpdate");
            Assert.Equal("Cirtical errors are occured. could you report this errors?", ui.Answer("Yes"));
            ui.WaitLog("Corruption detected. Cleaned up. Please, try again.");
            ui.WaitReady();
            AssertNothingProgrammed();
            Assert.False(File.Exists(Path.Combine(Temp, Latest)));
        }

        // A package that the verify step cannot read (a file name without the model's parts)
        // stops the update before anything is checked or programmed.
        [Fact]
        public void UnreadablePackageStopsTheUpdate()
        {
            ui = new Ui(typeof(FormRalrerio), StartServer(ChangedData(d =>
                File.WriteAllText(Path.Combine(d, "OCU", "ralrerio.RL-500.RTM.3.0.0.2.2024.0418.zip", "readme.txt"), "notes"))));
            ui.Click("bttnUpdate");
            ui.WaitLog("Verify ralrerio.RL-500.RTM.3.0.0.2.2024.0418.zip");
            ui.WaitReady();
            Assert.DoesNotContain("Corruption detected", ui.LogText());
            AssertNothingProgrammed();
        }

        // A package file that the server does not have: Update is ready again.
        [Fact]
        public void FailedPackageDownloadLeavesUpdateReady()
        {
            ui = new Ui(typeof(FormAdvance), StartServer(ChangedData(d => Directory.Delete(Path.Combine(d, "OCU", Latest), true))));
            ui.Click("bttnUpdate");
            ui.WaitLog("Fail to download release package.");
            ui.WaitReady();
        }

        // A package database with a version that is no number is an error, shown and logged, and
        // the model is not updated.
        [Fact]
        public void MalformedPackageDatabaseIsAnError()
        {
            ui = new Ui(typeof(FormAdvance), StartServer(ChangedData(d => File.WriteAllText(Path.Combine(d, "packages.xml"),
                File.ReadAllText(Path.Combine(d, "packages.xml")).Replace("GAMMA.RTM.1.3.0.14.bit\" version=\"1.3.0.14\"", "GAMMA.RTM.1.3.0.14.bit\" version=\"1.3.0.x\"")))));
            ui.Click("bttnUpdate");
            Assert.Contains("FormatException", ui.Answer("OK"));
            ui.WaitLog("GetPackageInfo: ");
            ui.WaitReady();
            AssertNothingProgrammed();
        }

        // A board whose chain is no model of the brand: the model is not available.
        [Fact]
        public void UnknownModelIsNotAvailable()
        {
            Board("tap 0x020A10DD -", "tap 0x04024093 -");
            ui = new Ui(typeof(FormAdvance), StartServer(Data));
            ui.Click("bttnUpdate");
            ui.WaitLog("Warning: Not available model.");
        }

        // A server that is down gives the maintenance message, and Update is ready again.
        [Fact]
        public void ServerDownGivesMaintenanceMessage()
        {
            ui = new Ui(typeof(FormAdvance), "http://127.0.0.1:" + FreePort() + "/");
            ui.Click("bttnUpdate");
            ui.WaitLog("ERROR : Cannot find the package. The server may be in maintenance. Please, try later.");
            ui.WaitReady();
        }

        // An error during the update (here a broken device database) offers the report,
        // which opens on the log.
        [Fact]
        public void ErrorDuringUpdateOpensReportOnTheLog()
        {
            ui = new Ui(typeof(FormAdvance), StartServer(ChangedData(d =>
                File.WriteAllText(Path.Combine(d, "device.1.8.8.xml"), "<DOC date=\"2024-05-02\"><TAP_DB>"))));
            ui.Click("bttnUpdate");
            Assert.Equal("Cirtical errors are occured. could you report this errors?", ui.Answer("Yes"));
            string report = ui.Until(() => Application.OpenForms.OfType<FormReport>().Select(f => f.Controls.OfType<TextBox>().Single().Text).SingleOrDefault());
            Assert.Contains("Downloading device.1.8.8.xml from server", report);
            Assert.Contains("DownloadDB", report);
            // The log stays open after the report: closing the window logs without failing.
            ui.Stop();
            ui = null;
        }

        // A form driven through its controls as a user would, on the tests' UI thread.
        class Ui
        {
            public Form Form;

            public Ui(Type type, string server)
            {
                UiThread.Run((Action)(() =>
                {
                    Form = (Form)Activator.CreateInstance(type, new object[] { null });
                    Form.Show();
                }));
                ((ConfigXml)Field("mConfig")).WebServerAddr = server;
            }

            public object Field(string name)
            {
                return Form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Form);
            }

            public T Do<T>(Func<T> f) { return (T)UiThread.Run(f); }
            public void Do(Action a) { UiThread.Run(a); }
            // Returns at once: the click may wait in a message box that the test answers.
            public void Click(string button) { Form.BeginInvoke((Action)(() => ((Button)Field(button)).PerformClick())); }

            // Polls f on the UI thread until it gives something.
            public T Until<T>(Func<T> f) where T : class
            {
                DateTime end = DateTime.Now.AddSeconds(120);
                T result;
                while ((result = Do(f)) == null)
                {
                    Assert.True(DateTime.Now < end, "timed out\n" + LogText());
                    Thread.Sleep(200);
                }
                return result;
            }

            public string LogText()
            {
                string log = Path.Combine(Application.StartupPath, Do(() => Form.Text) + ".log.txt");
                using (FileStream fs = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    return new StreamReader(fs).ReadToEnd();
            }

            // Waits until Update can be clicked again, which must come without another question.
            public void WaitReady()
            {
                Assert.Equal("ready", Until(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm") ? "asked"
                    : ((Button)Field("bttnUpdate")).Enabled ? "ready" : null));
            }

            public void WaitLog(string text)
            {
                DateTime end = DateTime.Now.AddSeconds(120);
                while (!LogText().Contains(text))
                {
                    Assert.True(DateTime.Now < end, "the log never said: " + text + "\n" + LogText());
                    Thread.Sleep(200);
                }
            }

            // Waits for a message box, runs check while it is open, answers it with the button
            // named answer and returns its text.
            public string Answer(string answer, Action check = null)
            {
                Form box = Until(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"));
                if (check != null)
                    check();
                return Do(() =>
                {
                    box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == answer).PerformClick();
                    return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                });
            }

            // The file table, a row per file: file, detected, latest, checked, result.
            public string[][] Table(int columns)
            {
                string[] names = { "ColFile", "ColDetect", "ColLatest", "ColChecked", "ColResult" };
                return Do(() => ((DataGridView)Field("dgvInformation")).Rows.Cast<DataGridViewRow>()
                    .Select(r => names.Take(columns).Select(n => r.Cells[n].Value.ToString()).ToArray()).ToArray());
            }

            // Waits for the form's workers to end (a late one would ask its questions during the
            // next test), then does what FormClosing does, without Close: FormClosed of a form
            // that has no MDI parent kills the process.
            public void Stop()
            {
                Until(() => Form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(BackgroundWorker)).Any(f => ((BackgroundWorker)f.GetValue(Form)).IsBusy) ? null : "");
                Do(() =>
                {
                    try
                    {
                        typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(Form, new object[] { new FormClosingEventArgs(CloseReason.UserClosing, false) });
                    }
                    finally
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != UiThread.Host && !f.InvokeRequired).ToArray())
                            f.Dispose();
                    }
                });
            }
        }
    }
}
