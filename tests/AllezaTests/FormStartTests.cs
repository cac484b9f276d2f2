using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Alleza.Nup;
using Xunit;

// The forms share static state with the library (ParseANSI's decoded list and colours,
// SerialInterface's buffers), so no two tests run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alleza.Tests
{
    public class FormStartTests
    {
        // Program.Main runs the forms on an STA thread: here, the tests' UI thread.
        static void RunSta(Action action)
        {
            Exception error = null;
            UiThread.Run((Action)(() => { try { action(); } catch (Exception e) { error = e; } }), 60000);
            if (error != null)
                throw new Exception("form start failed", error);
        }

        // Does what FormClosing does (stops the log thread, detaches, closes the log file) but
        // not Close: FormClosed of a form without an MDI parent kills the process.
        static void CloseWithoutKill(Form form)
        {
            typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { new FormClosingEventArgs(CloseReason.UserClosing, false) });
            form.Dispose();
        }

        // The starts -0 to -7: the title's first word picks the OEM, the stand-in card's "A"
        // interface (location 0x211) is found, and the log named after the title is written.
        [Theory]
        [InlineData(typeof(FormSelrerex), "SelrerexUpdate", OemOptions.selrerex)]
        [InlineData(typeof(FormVelvito), "OrchidUpdate", OemOptions.marshall)]
        [InlineData(typeof(FormDorvanex), "DorvanexUpdate", OemOptions.dorvanex)]
        [InlineData(typeof(FormAdvance), "Nup", OemOptions.selrerex)]
        [InlineData(typeof(FormRalrerio), "RalrerioUpdate", OemOptions.ralrerio)]
        [InlineData(typeof(FormSony), "SonyUpdate", OemOptions.sony)]
        [InlineData(typeof(FormDravonix), "DravonixUpdate", OemOptions.dravonix)]
        [InlineData(typeof(FormIxrino), "IxrinoUpdate", OemOptions.ixrino)]
        public void LoadTakesBrandFromTitleFindsCardAndOpensLog(Type formType, string titleWord, OemOptions oem)
        {
            RunSta(() =>
            {
                Form form = (Form)Activator.CreateInstance(formType, new object[] { null });
                form.Show();
                SerialInterface si = (SerialInterface)formType.GetField("serialinterface").GetValue(form);
                string title = form.Text;
                CloseWithoutKill(form);

                Assert.Equal(titleWord, title.Split(' ')[0]);
                Assert.Equal(oem, si.OEM);
                Assert.Equal("529", si.NS24);
                Assert.Contains("OS -->", File.ReadAllText(Path.Combine(Application.StartupPath, title + ".log.txt")));
            });
        }

        // An old log that cannot be deleted (here read-only, chattr +i) is left as it is: the form
        // starts without a log, finds the card and closes as usual.
        [Fact]
        public void LoadGoesOnWhenTheOldLogCannotBeDeleted()
        {
            RunSta(() =>
            {
                FormAdvance form = new FormAdvance(null);
                string[] version = form.ProductVersion.Split('.', ' ');
                string log = Path.Combine(Application.StartupPath, form.Text + " Ver" + version[0] + "." + version[1] + "." + version[2] + ".log.txt");
                File.WriteAllText(log, "old run\n");
                Chattr("+i", log);
                try
                {
                    form.Show();
                    CloseWithoutKill(form);
                }
                finally
                {
                    Chattr("-i", log);
                }
                Assert.Equal("529", form.serialinterface.NS24);
                Assert.Equal("old run\n", File.ReadAllText(log));
            });
        }

        static void Chattr(string flag, string file)
        {
            Process chattr = Process.Start(new ProcessStartInfo("chattr", flag + " \"" + file + "\"") { UseShellExecute = false });
            chattr.WaitForExit();
            Assert.Equal(0, chattr.ExitCode);
        }

        // -255: the Engineer window opens one FormAdvance child in debug mode; the child clears
        // childFormNumber when it closes.
        [Fact]
        public void EngineerWindowHoldsOneDebugChild()
        {
            RunSta(() =>
            {
                FormIDEMDIParent parent = new FormIDEMDIParent();
                parent.Show();
                FormAdvance child = (FormAdvance)parent.childFormNumber;
                Assert.Same(parent, child.MdiParent);
                Assert.True(child.IsDebugMode);
                child.Close();
                Assert.Null(parent.childFormNumber);
                parent.Dispose();
            });
        }
    }
}
