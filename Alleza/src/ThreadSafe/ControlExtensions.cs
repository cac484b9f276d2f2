/*
 * Extension methods that run a delegate for a Windows Forms control: when InvokeRequired is true,
 * Control.Invoke marshals the call to the control's thread and blocks until it finishes. Otherwise
 * the delegate runs directly on the calling thread.
 */
using System;
using System.Windows.Forms;

namespace Alleza.ThreadSafe
{
    public static class ControlExtensions
    {
        public static void InvokeIfNeeded(this Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public static void InvokeIfNeeded<T>(this Control control, Action<T> action, T arg)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action, arg);
            }
            else
            {
                action(arg);
            }
        }

        /// <summary>
        /// The overloads with several arguments require every argument to share the single type T.
        /// </summary>
        public static void InvokeIfNeeded<T>(
            this Control control, Action<T, T> action, T arg1, T arg2)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action, arg1, arg2);
            }
            else
            {
                action(arg1, arg2);
            }
        }

        public static void InvokeIfNeeded<T>(
            this Control control, Action<T, T, T> action, T arg1, T arg2, T arg3)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action, arg1, arg2, arg3);
            }
            else
            {
                action(arg1, arg2, arg3);
            }
        }
    }
}
