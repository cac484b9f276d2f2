using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Alleza.Tests
{
    // The one UI thread of the test run, as the program has one (Program.Main): Mono's X11 driver
    // shares one display connection among UI threads, and a second thread pumping messages takes
    // the X events that another thread waits for when a text box scrolls, so that thread never
    // returns. Every form of the tests is made and driven here, and a call that does not end in
    // time fails its test; once one has not ended, the next ones fail at once.
    static class UiThread
    {
        const int TimeoutMs = 120000;
        static Form host;
        static IAsyncResult pending;

        public static Form Host
        {
            get
            {
                if (host == null)
                {
                    ManualResetEvent ready = new ManualResetEvent(false);
                    Thread thread = new Thread(() =>
                    {
                        host = new Form();
                        IntPtr handle = host.Handle;
                        // Mono's WinForms context posts the workers' completions to one control,
                        // made on the first UI thread of the process: here, the host.
                        typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static)
                            .SetValue(null, host);
                        ready.Set();
                        Application.Run();
                    });
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();
                    Assert.True(ready.WaitOne(TimeoutMs), "the UI thread did not start");
                }
                return host;
            }
        }

        // Runs f on the UI thread and hands back its result, or its exception.
        public static object Run(Delegate f, int timeoutMs = TimeoutMs)
        {
            Assert.True(pending == null || pending.IsCompleted, "the UI thread is still in an earlier call");
            pending = Host.BeginInvoke(f);
            Assert.True(pending.AsyncWaitHandle.WaitOne(timeoutMs), "the UI thread did not answer");
            return Host.EndInvoke(pending);
        }
    }
}
