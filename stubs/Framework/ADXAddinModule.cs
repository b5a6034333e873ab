// Stand-in for the add-in framework's module (AddinExpress.MSO.ADXAddinModule): a host connects it, clicks, disconnects, pumps messages.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);

    public enum ADXRibbons { msrExcelWorkbook }
    public enum ADXOfficeHostApp { ohaExcel }
    public enum ADXRibbonXControlSize { Regular, Large }
    public enum ADXStartMode { adxNormalHostStart }

    public class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam)
        {
            Message = message;
            WParam = wParam;
            LParam = lParam;
        }

        public int Message { get; }
        public IntPtr WParam { get; }
        public IntPtr LParam { get; }
    }

    public class ADXAddinModule : Component
    {
        /// <summary>Registry key (under HKCU) where ADXRegister records add-ins, one subkey per ProgId.</summary>
        public const string AddinsKey = @"Software\Microsoft\Office\Excel\Addins";

        private readonly ConcurrentQueue<ADXSendMessageEventArgs> messages = new ConcurrentQueue<ADXSendMessageEventArgs>();
        private Control window;
        private IContainer components;

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        public static ADXAddinModule CurrentInstance { get; private set; }
        public object HostApplication { get; private set; }
        /// <summary>
        /// Fixed in this stub; in Add-in Express it tells how the host started the add-in.
        /// </summary>
        public ADXStartMode StartMode => ADXStartMode.adxNormalHostStart;
        /// <summary>Handle of the module's hidden message window (zero while not connected).</summary>
        public IntPtr NativeWindowHandle => window?.Handle ?? IntPtr.Zero;
        public string AddinName { get; set; }
        public string Namespace { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public bool RegisterForAllUsers { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinFinalize;
        public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;
        public event ADXSendMessage_EventHandler OnSendMessage;

        public virtual IContainer GetContainer() => components ??= new Container();

        /// <summary>
        /// Empty in this stub; in Add-in Express it removes the add-in's command bar controls from
        /// the host.
        /// </summary>
        public virtual void UninstallControls()
        {
        }

        /// <summary>Host side: call on the UI thread. Raises AddinInitialize, OnRibbonBeforeCreate(ribbonId), AddinStartupComplete.</summary>
        public void ConnectToHost(object hostApplication, string ribbonId = "Microsoft.Excel.Workbook")
        {
            HostApplication = hostApplication;
            window = new Control();
            _ = window.Handle;
            AddinInitialize?.Invoke(this, EventArgs.Empty);
            OnRibbonBeforeCreate?.Invoke(this, ribbonId);
            AddinStartupComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Host side: raises AddinFinalize, drops undelivered messages and the message window.</summary>
        public void DisconnectFromHost()
        {
            AddinFinalize?.Invoke(this, EventArgs.Empty);
            while (messages.TryDequeue(out _))
            {
            }
            window?.Dispose();
            window = null;
            HostApplication = null;
        }

        /// <summary>Posts a message to the module: it arrives as OnSendMessage later, from the UI message loop or DispatchMessages.</summary>
        public void SendMessage(int msg, IntPtr wParam, IntPtr lParam)
        {
            // Queued in this process rather than posted as a Windows message; with no window the
            // message waits for DispatchMessages, and DisconnectFromHost drops it.
            messages.Enqueue(new ADXSendMessageEventArgs(msg, wParam, lParam));
            if (window != null && window.IsHandleCreated)
                window.BeginInvoke(new Action(() => DispatchMessages()));
        }

        /// <summary>Host side (UI thread): delivers the posted messages now; returns how many were delivered.</summary>
        public int DispatchMessages()
        {
            int count = 0;
            while (messages.TryDequeue(out var e))
            {
                OnSendMessage?.Invoke(this, e);
                count++;
            }
            return count;
        }

        private static string KeyOf(Type t)
        {
            var a = (ProgIdAttribute[])t.GetCustomAttributes(typeof(ProgIdAttribute), false);
            return AddinsKey + "\\" + (a.Length > 0 ? a[0].Value : t.FullName);
        }

        public static void ADXRegister(Type t)
        {
            // Always under HKCU, whatever RegisterForAllUsers says, whereas Add-in Express uses
            // that property to register the add-in for every user of the machine.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyOf(t)))
            {
                key.SetValue("FriendlyName", t.FullName);
                key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                key.SetValue("Type", t.AssemblyQualifiedName);
                key.SetValue("CodeBase", t.Assembly.Location);
            }
        }

        public static void ADXUnregister(Type t)
        {
            Registry.CurrentUser.DeleteSubKeyTree(KeyOf(t), false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                window?.Dispose();
            base.Dispose(disposing);
        }
    }
}
