// Stand-in for the Windows API calls (user32) the add-in makes: no P/Invoke, answers from this process's own state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress
{
    public static class NativeMethods
    {
        private static readonly Dictionary<string, uint> messageIds = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);

        /// <summary>One id per name (case-insensitive), from the range Windows uses for registered messages.</summary>
        public static uint RegisterWindowMessage(string name)
        {
            lock (messageIds)
            {
                if (!messageIds.TryGetValue(name, out uint id))
                    messageIds[name] = id = 0xC000u + (uint)messageIds.Count;
                return id;
            }
        }

        private static IntPtr ExcelHwnd => ADXAddinModule.CurrentInstance?.HostApplication is Excel._Application app ? new IntPtr(app.Hwnd) : IntPtr.Zero;

        /// <summary>The active (or else the open modal) form of this process if there is one, otherwise Excel's main window.</summary>
        public static IntPtr GetForegroundWindow()
        {
            if (Application.OpenForms.Count > 0 && (Form.ActiveForm ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal)) is Form form)
                return form.Handle;
            return ExcelHwnd;
        }

        public static string GetClassName(IntPtr hWnd)
        {
            if (hWnd != IntPtr.Zero && hWnd == ExcelHwnd)
                return "XLMAIN";
            return Control.FromHandle(hWnd) != null ? "WindowsForms10.Window.8.app" : string.Empty;
        }

        public class WindowWrapper : IWin32Window
        {
            public WindowWrapper(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
