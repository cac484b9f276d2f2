using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Alleza.Nup;
using Alleza.UILibrary;
using Xunit;

namespace Alleza.Tests
{
    // The board jobs of FormAdvance against the stand-in card and board (stubs/board/board.txt):
    // JTAG through the NSOpenOCD stand-in, the console through the FTD2XX_NET stand-in. Each test
    // runs the form on an STA thread and pumps its messages while the form's workers run.
    public class BoardJobTests
    {
        const string Model = "BOARD-4TAP";
        static readonly string OutDir = Path.GetDirectoryName(new Uri(typeof(BoardJobTests).Assembly.CodeBase).LocalPath);
        static readonly string StateDir = Path.Combine(Path.GetTempPath(), "alleza-board-tests");

        // ---------------------------------------------------------------- helpers

        static object Get(object o, string name)
        {
            Type t = o.GetType();
            FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            if (f != null)
                return f.GetValue(o);
            return t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o, null);
        }

        static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .First(x => x.Name == name && x.GetParameters().Length == args.Length
                    && x.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
            try
            {
                return m.Invoke(m.IsStatic ? null : o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        // The form's threads write to its controls through Invoke, one call at a time.
        static void Pump(Func<bool> done, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            Assert.True(done(), "timed out");
        }

        // Closes the next message box the form shows and hands back its text.
        static Func<string> CatchMessageBox()
        {
            string text = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                        f.Close();
                        timer.Stop();
                        return;
                    }
            };
            timer.Start();
            return () => text;
        }

        // Board file for this test: the default board's lines that keepLine keeps, and more lines.
        static void UseBoard(Func<string, bool> keepLine, params string[] more)
        {
            string path = Path.Combine(StateDir, "board.txt");
            File.WriteAllLines(path, File.ReadAllLines(Path.Combine(OutDir, "board.txt")).Where(keepLine).Concat(more).ToArray());
            Environment.SetEnvironmentVariable("ALLEZA_BOARD", path);
        }

        // Types a line into the shell and presses Enter.
        static void Type(ShellControl shell, string line)
        {
            TextBox box = (TextBox)Get(shell, "shellTextBox");
            box.AppendText(line);
            Call(shell, "shellTextBox_KeyDown", box, new KeyEventArgs(Keys.Enter));
        }

        // The property grid's entry with this label (under a tap whose chip is given, if any).
        static GridItem FindItem(PropertyGrid grid, string label, string chip)
        {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            return FindItem(root, label, chip);
        }

        static GridItem FindItem(GridItem item, string label, string chip)
        {
            if (item.Label == label && (chip == null || (item.Parent.Value is JTAGInfo && ((JTAGInfo)item.Parent.Value).ChipName == chip)))
                return item;
            if (item.Expandable)
                item.Expanded = true;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = FindItem(child, label, chip);
                if (found != null)
                    return found;
            }
            return null;
        }

        // An edit in the debug view: the value is set and the grid reports the change.
        static void Edit(FormAdvance form, string label, string chip, object value)
        {
            PropertyGrid grid = (PropertyGrid)Get(form, "propertyGridNup");
            grid.Refresh();
            GridItem item = FindItem(grid, label, chip);
            object old = item.Value;
            item.PropertyDescriptor.SetValue(item.Parent.Value is JTAGInfo ? item.Parent.Value : form.serialinterface, value);
            Call(grid, "OnPropertyValueChanged", new PropertyValueChangedEventArgs(item, old));
        }

        static string Cell(FormAdvance form, int row, string column)
        {
            object value = ((DataGridView)Get(form, "dgvInformation")).Rows[row].Cells[column].Value;
            return value == null ? null : value.ToString();
        }

        static string StubsBoard(string file)
        {
            for (DirectoryInfo d = new DirectoryInfo(OutDir); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "stubs", "board", file)))
                    return Path.Combine(d.FullName, "stubs", "board", file);
            throw new FileNotFoundException(file);
        }

        // The device database and a model list holding the stand-in board, where the form reads them.
        static void WriteXmlDb(FormAdvance form)
        {
            string temp = form.mConfig.DefaultXmlPath.Replace('\\', '/');
            Directory.CreateDirectory(temp);
            File.Copy(StubsBoard("device.1.8.8.xml"), temp + "device.1.8.8.xml", true);
            File.WriteAllText(temp + "model.xml",
                "<DOC date=\"2024-05-02\"><MODEL_DB series=\"selrerex\">" +
                "<MODEL name=\"" + Model + "\"><DESC>stand-in board</DESC><JTAGCHAIN>" +
                "<TAP id=\"0x25966041\" devid=\"str911fam46_cpu\" order=\"4\"/>" +
                "<TAP id=\"0x02218093\" devid=\"xc3s200anft256_fpga\" order=\"3\"/>" +
                "<TAP id=\"0x020A10DD\" devid=\"epm240_cpld\" order=\"2\"/>" +
                "<TAP id=\"0x04024093\" devid=\"GAMMA\" order=\"1\"/>" +
                "</JTAGCHAIN></MODEL>" +
                "<MODEL name=\"OTHER\"><JTAGCHAIN><TAP id=\"0x25966041\" devid=\"str911fam46_cpu\" order=\"1\"/></JTAGCHAIN></MODEL>" +
                "</MODEL_DB></DOC>");
        }

        // Runs a FormAdvance in debug mode on the default board with an empty state folder, on the
        // tests' UI thread; a test that does not end in two minutes fails.
        static void WithForm(Action<FormAdvance> test)
        {
            if (Directory.Exists(StateDir))
                Directory.Delete(StateDir, true);
            Directory.CreateDirectory(StateDir);
            Environment.SetEnvironmentVariable("ALLEZA_STATE", StateDir);
            Environment.SetEnvironmentVariable("ALLEZA_BOARD", null);
            SerialInterface.Log = null;
            Exception error = null;
            UiThread.Run((Action)(() =>
            {
                FormAdvance form = null;
                try
                {
                    form = new FormAdvance("debug");
                    WriteXmlDb(form);
                    form.Show();
                    test(form);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    // FormClosing (detach, log) without Close: FormClosed kills the process.
                    if (form != null)
                    {
                        typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(form, new object[] { new FormClosingEventArgs(CloseReason.UserClosing, false) });
                        form.Dispose();
                    }
                }
            }));
            Environment.SetEnvironmentVariable("ALLEZA_BOARD", null);
            if (error != null)
                throw new Exception("board job failed", error);
        }

        static string LogText(FormAdvance form)
        {
            StreamWriter log = (StreamWriter)Get(form, "mErrorReport");
            log.Flush();
            using (FileStream fs = new FileStream(((FileStream)log.BaseStream).Name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new StreamReader(fs).ReadToEnd();
        }

        // ---------------------------------------------------------------- 1 Detect

        // AttachChain scans the four taps and builds taps and targets from the device database;
        // the model list keeps the model whose chain matches; the detect worker identifies the
        // board over its console (ver, ccm) and finds the model by the device ids.
        [Fact]
        public void DetectAttachesChainAndIdentifiesBoard()
        {
            WithForm(form =>
            {
                SerialInterface si = form.serialinterface;
                Assert.True(form.AttachChain());
                Assert.Equal(new[] { "xc6slx25t3csg324c", "epm240", "xc3s200anft256", "str911fam46" },
                    Enumerable.Range(0, si.jtagtaps.Count).Select(i => si.jtagtaps[i].ChipName).ToArray());
                string log = LogText(form);
                Assert.Contains("set tap rebuild 0 str911fam46 cpu 0x01 0x01 4 false true", log);
                Assert.Contains("set target arm966e TBD str911fam46.cpu str911fam46 0x50000000 0x8000", log);
                Assert.Contains("set flash target str911fam46.flash1 str9x 0x00100000 0x00008000 0 0 str911fam46.cpu", log);

                Call(form, "UpdateModelList", true);
                ComboBox models = (ComboBox)Get(form, "comboBoxModelList");
                Assert.Equal(new object[] { Model }, models.Items.Cast<object>().ToArray());

                DoWorkEventArgs work = new DoWorkEventArgs(form.ArgObj);
                Call(form, "backgroundWorker_Detect_DoWork", form, work);
                Assert.Equal(FormAdvance.ArgumentObj.ModelSelections.DiagSelection, form.ArgObj.modelSelections);
                Assert.Equal(Model, si.ModelName);
                Assert.Equal(new[] { "str911fam46_cpu 2.1.0.5", "xc3s200anft256_fpga 1.4.0.2", "epm240_cpld 1.0.3.0", "GAMMA 1.3.0.12" },
                    si.ProductInfo.Cast<DeviceInfo>().Select(d => d.ID + " " + d.Version).ToArray());
            });
        }

        // ---------------------------------------------------------------- 2 Terminal

        // "debug" enters the board's debugger and typed lines reach its console, which answers;
        // "nsopenocd" lines go to the JTAG library; cls, history, help and
        // exit are the shell's own.
        [Fact]
        public void TerminalTalksToConsoleAndJtag()
        {
            WithForm(form =>
            {
                ShellControl shell = (ShellControl)Get(form, "shellControl1");
                RichTextBox log = (RichTextBox)Get(form, "rtbLog");
                TextBox screen = (TextBox)Get(shell, "shellTextBox");
                Assert.True(form.AttachChain());

                Type(shell, "debug");
                Assert.Equal("Debug", shell.Mode);
                Assert.Equal("SYS>>", shell.Prompt);
                Type(shell, "ver");
                Pump(() => SerialInterface.Log != null && SerialInterface.Log.EndsWith("\r\nSYS>"), 5000);
                Assert.Contains("ver\r\nMAIN Firmware 2.1.0.5\r\n", SerialInterface.Log);

                Type(shell, "exit");
                Assert.Equal("ROOT", shell.Mode);
                Type(shell, "nsopenocd");
                Assert.Equal("NSOpenOCD", shell.Mode);
                Type(shell, "set tap release");
                Assert.Equal(0, Call(form, "GetTapCount"));
                Type(shell, "set tap scan");
                Assert.Equal(4, Call(form, "GetTapCount"));
                Assert.Equal("NSOpenOCD>>", shell.Prompt);
                Type(shell, "exit");

                Type(shell, "history");
                Assert.Contains("set tap scan" + Environment.NewLine + "exit", screen.Text);
                Type(shell, "help");
                Assert.Contains("Commands Available", log.Text);
                Type(shell, "cls");
                Assert.Equal(">>>", screen.Text);
                Assert.DoesNotContain("Commands Available", log.Text);
            });
        }

        // ---------------------------------------------------------------- 3 Rescan

        // Rescan empties the file table and scans the chain again: a board with two taps left.
        [Fact]
        public void RescanReadsTheChainAgain()
        {
            WithForm(form =>
            {
                Assert.True(form.AttachChain());
                Assert.Equal(4, form.serialinterface.jtagtaps.Count);
                string image = Path.Combine(StateDir, "main.bin");
                File.WriteAllBytes(image, new byte[16]);
                form.serialinterface.ModelName = Model;
                PackagesInfo package = new PackagesInfo();
                form.mConfig.mPackageList[Model] = package;
                FileXmlInfo file = new FileXmlInfo();
                file.name = image;
                package.FileList.Add(file);
                Call(form, "AddFiles", image, "str911fam46", "unknown", "unknown", "3", true);
                ((DataGridView)Get(form, "dgvInformation")).ClearSelection();

                UseBoard(line => line != "tap 0x020A10DD" && line != "tap 0x04024093");
                form.JTAGRescan();
                Assert.Equal(0, ((DataGridView)Get(form, "dgvInformation")).Rows.Count);
                Assert.Empty(package.FileList);
                SerialInterface si = form.serialinterface;
                Assert.Equal(new[] { "xc3s200anft256", "str911fam46" },
                    Enumerable.Range(0, si.jtagtaps.Count).Select(i => si.jtagtaps[i].ChipName).ToArray());
            });
        }

        // ---------------------------------------------------------------- 4 Read memory

        // The read worker with FormRange's default range (str911fam46 from 0, 1 MB) dumps the
        // MCU's flash into the chosen file: the bank's content, erased bytes past it.
        [Fact]
        public void ReadMemoryDumpsFlashToFile()
        {
            WithForm(form =>
            {
                byte[] flash = Enumerable.Range(0, 4096).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(Path.Combine(StateDir, "str911fam46.flash0.bin"), flash);
                Assert.True(form.AttachChain());

                FormRange range = new FormRange();
                FormAdvance.ArgumentObj readArg = form.ArgObj;
                readArg.FileName = Path.Combine(StateDir, "read.bin");
                readArg.TargetMCU = range.TargetMCU;
                readArg.Flash = "flash0";
                readArg.StartAddress = range.StartAddress;
                readArg.Size = range.Length;
                BackgroundWorker read = (BackgroundWorker)Get(form, "backgroundWorker_Read");
                read.RunWorkerAsync(readArg);
                Pump(() => !read.IsBusy, 10000);

                byte[] dumped = File.ReadAllBytes(readArg.FileName);
                Assert.Equal(0x100000, dumped.Length);
                Assert.Equal(flash, dumped.Take(flash.Length).ToArray());
                Assert.True(dumped.Skip(flash.Length).All(b => b == 0xFF));
            });
        }

        // Reading through an FPGA loader runs xc3sprog alone, with no flash dump into the file.
        [Fact]
        public void ReadThroughFpgaLoaderRunsNoFlashDump()
        {
            WithForm(form =>
            {
                Assert.True(form.AttachChain());
                FormAdvance.ArgumentObj readArg = form.ArgObj;
                readArg.FileName = Path.Combine(StateDir, "read.bit");
                readArg.TargetMCU = "xc3s200anft256.loader.bit";
                Func<string> message = CatchMessageBox();
                Call(form, "backgroundWorker_Read_DoWork", form, new DoWorkEventArgs(readArg));
                Assert.Equal("Read back is completed", message());
                Assert.Contains("set xc3sprog -c ftdi -p 5", LogText(form));
                Assert.DoesNotContain("set flash dump", LogText(form));
            });
        }

        // ---------------------------------------------------------------- 5 Debug view

        // In the property grid, an ImageFile set on a tap adds a row for that tap, and
        // IsRS232Open closes and reopens the board's console.
        [Fact]
        public void DebugViewAddsImageAndTogglesConsole()
        {
            WithForm(form =>
            {
                SerialInterface si = form.serialinterface;
                Assert.True(form.AttachChain());
                string image = Path.Combine(StateDir, "main.bin");
                File.WriteAllBytes(image, new byte[16]);

                Edit(form, "ImageFile", "str911fam46", image);
                Assert.Equal(image, Cell(form, 0, "ColRemark"));
                Assert.Equal("str911fam46", Cell(form, 0, "ColTargetName"));
                Assert.Equal("3", Cell(form, 0, "ColTapPosition"));

                uint written = 0;
                byte[] cr = { 0x0D };
                Edit(form, "IsRS232Open", null, false);
                Assert.NotEqual(FTD2XX_NET.FTDI.FT_STATUS.FT_OK, si.Write(cr, 1, ref written));
                Edit(form, "IsRS232Open", null, true);
                Assert.True(si.IsRS232Open);
                Assert.Equal(FTD2XX_NET.FTDI.FT_STATUS.FT_OK, si.Write(cr, 1, ref written));
            });
        }

        // ---------------------------------------------------------------- 6 Open/Program/Auto/Manual

        // Manual and Auto switch the buttons; an .xsvf opened in Auto mode and an image set on the
        // MCU tap are programmed by ProgramManual: into the FPGA and into the MCU's flash.
        [Fact]
        public void OpenAndProgramManualWriteTheBoard()
        {
            WithForm(form =>
            {
                Button update = (Button)Get(form, "bttnUpdate");
                form.SetManualmode();
                Assert.False(form.ProgarmAutoMode);
                Assert.False(update.Enabled);
                form.SetAutomode();
                Assert.True(form.ProgarmAutoMode);
                Assert.True(update.Enabled);

                Assert.True(form.AttachChain());
                byte[] xsvf = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
                byte[] bin = Enumerable.Range(0, 2000).Select(i => (byte)(i * 3)).ToArray();
                string xsvfFile = Path.Combine(StateDir, "fpga.xsvf"), binFile = Path.Combine(StateDir, "main.bin");
                File.WriteAllBytes(xsvfFile, xsvf);
                File.WriteAllBytes(binFile, bin);

                form.serialinterface.ModelName = Model;
                form.mConfig.mPackageList[Model] = new PackagesInfo();
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.FileName = xsvfFile;
                Call(form, "AddFiles", dlg);
                Edit(form, "ImageFile", "str911fam46", binFile);

                form.ProgramManual();
                Pump(() => Cell(form, 1, "ColResult") == "Completed" || Cell(form, 1, "ColResult") == "Failed", 20000);
                Pump(() => !((BackgroundWorker)Get(form, "backgroundWorker_Reboot")).IsBusy, 10000);
                Assert.Equal("Completed", Cell(form, 0, "ColResult"));
                Assert.Equal("Completed", Cell(form, 1, "ColResult"));
                Assert.Equal(xsvf, File.ReadAllBytes(Path.Combine(StateDir, "tap1.bin")));
                Assert.Equal(bin, File.ReadAllBytes(Path.Combine(StateDir, "str911fam46.flash0.bin")));
            });
        }

        // A release listed as "release version" (bttnVersion's items) confirms its package.
        [Fact]
        public void ReleaseItemConfirmsItsPackage()
        {
            WithForm(form =>
            {
                File.WriteAllText(form.mConfig.DefaultXmlPath.Replace('\\', '/') + form.mConfig.ReleaseXmlName,
                    "<DOC date=\"2024-05-02\"><RELEASES><RELEASE target=\"" + Model + "\" release=\"RTM\" version=\"2.1.0.6\" filename=\"OCU/board.RTM.2.1.0.6.zip\"/></RELEASES></DOC>");
                ComboBox versions = (ComboBox)Get(form, "comboBoxVersion");
                versions.Items.Add("RTM 2.1.0.6");
                versions.SelectedIndex = 0;
                Assert.True(form.isConfirmed);
                Assert.Equal("board.RTM.2.1.0.6.zip", Get(form, "selectedPackage"));
            });
        }

        // The card is found by its "A" interface when other FTDI devices are plugged in too, and
        // is not found when only those are.
        [Fact]
        public void CardIsFoundBesideOtherFtdiDevices()
        {
            Directory.CreateDirectory(StateDir);
            UseBoard(line => true, "ftdi FT01", "ftdi FT02");
            try
            {
                SerialInterface si = new SerialInterface();
                Assert.Equal(FTD2XX_NET.FTDI.FT_STATUS.FT_OK, si.InitNS24());
                Assert.Equal("529", si.NS24);

                // Without the card, FTDI devices are there but none is the card's.
                UseBoard(line => true, "card off", "ftdi FT01");
                Assert.Equal(FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_FOUND, new SerialInterface().InitNS24());
            }
            finally
            {
                Environment.SetEnvironmentVariable("ALLEZA_BOARD", null);
            }
        }

        // ---------------------------------------------------------------- error paths

        // With no board on the card the scan fails and the form asks to check the connection; a
        // board whose console stays silent leaves the model to be chosen by hand.
        [Fact]
        public void NoBoardAndSilentConsole()
        {
            WithForm(form =>
            {
                Environment.SetEnvironmentVariable("ALLEZA_BOARD", Path.Combine(OutDir, "noboard.txt"));
                Func<string> message = CatchMessageBox();
                Assert.False(form.AttachChain());
                Assert.Equal("Please check service card connection, target power, etc.", message());

                UseBoard(line => !line.StartsWith("ver") && !line.StartsWith("ccm"), "console off");
                Assert.True(form.AttachChain());
                Call(form, "backgroundWorker_Detect_DoWork", form, new DoWorkEventArgs(form.ArgObj));
                Assert.Equal(FormAdvance.ArgumentObj.ModelSelections.NeedManualSelection, form.ArgObj.modelSelections);
                Assert.Null(form.serialinterface.ModelName);
            });
        }

        // An interface in the device database that the JTAG library refuses fails the attach.
        [Fact]
        public void RefusedJtagInterfaceFailsTheAttach()
        {
            WithForm(form =>
            {
                string device = form.mConfig.DefaultXmlPath.Replace('\\', '/') + "device.1.8.8.xml";
                File.WriteAllText(device, File.ReadAllText(device).Replace("name=\"ns24\"", "name=\"usb-blaster\""));
                Assert.False(form.AttachChain());
                Assert.False(form.serialinterface.IsJTAGOpen);
                Assert.Contains("Fail to open JTAG port!", LogText(form));
            });
        }
    }
}
