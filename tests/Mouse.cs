using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GUIControls.Tests
{
    /// <summary>
    /// Drives a marker through its own mouse wiring: the protected OnMouseDown/Move/Up raise the
    /// events that InitializeComponent attached to the control's handlers.
    /// </summary>
    static class Mouse
    {
        static void Raise(Control marker, string method, int x, int y)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(marker, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// Presses at (5, 8), moves by each step in turn (each measured from the press point, as
        /// the marker follows the pointer) and releases.
        /// </summary>
        public static void Drag(Control marker, int dx, int dy, params int[] more)
        {
            Raise(marker, "OnMouseDown", 5, 8);
            Raise(marker, "OnMouseMove", 5 + dx, 8 + dy);
            for (int i = 0; i + 1 < more.Length; i += 2) Raise(marker, "OnMouseMove", 5 + more[i], 8 + more[i + 1]);
            Raise(marker, "OnMouseUp", 5, 8);
        }

        /// <summary>
        /// Runs the action and closes each message box it opens; returns how many it closed.
        /// </summary>
        public static int ClosingMessageBoxes(Action action)
        {
            int closed = 0;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    if (form.Modal) { form.Close(); closed++; }
            };
            timer.Start();
            action();
            timer.Dispose();
            return closed;
        }
    }
}
