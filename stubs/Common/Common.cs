// Stand-in for the maker's shared library (AddinExpress.AddIns.Common and .Windows, .Marketing): registry settings, log, module plumbing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;

namespace AddinExpress.AddIns.Common
{
    public static class adxUtils
    {
        /// <summary>Bottom margin (unscaled pixels) kept below a tree list on a wizard page.</summary>
        public const int TreeListBottomOffset56 = 56;

        /// <summary>Releases real COM objects only; stand-in objects are left to the garbage collector.</summary>
        public static void ReleaseComObject(object o)
        {
            if (o != null && Marshal.IsComObject(o))
                Marshal.ReleaseComObject(o);
        }
    }

    public static class StrUtils
    {
        /// <summary>Equal ignoring case; null counts as empty.</summary>
        public static bool Equals(string a, string b) => string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Where the licence prompts keep their display state.</summary>
    public class DisplayModeParameters
    {
        public DisplayModeParameters(string registryKey)
        {
            RegistryKey = registryKey;
        }

        public static DisplayModeParameters Instance { get; set; }
        public string RegistryKey { get; }
    }

    /// <summary>Settings under HKEY_CURRENT_USER (Mono keeps the registry in files).</summary>
    public static class adxRegSettings
    {
        public static string GetOptionsRegistryKey(string productName, string subKey) =>
            $@"Software\{Templates.Localization.strings.CompanyName}\{productName}" + (string.IsNullOrEmpty(subKey) ? string.Empty : "\\" + subKey);

        public static bool RegGetBoolValue(string keyPath, string name, bool defaultValue)
        {
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath);
            object value = key?.GetValue(name);
            return value == null ? defaultValue : Convert.ToInt32(value) != 0;
        }

        public static void RegSetBoolValue(string keyPath, string name, bool value)
        {
            using RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
            key.SetValue(name, value ? 1 : 0, RegistryValueKind.DWord);
        }
    }

    /// <summary>Appends exceptions to a log file in the user's local application data folder.</summary>
    public class Logger
    {
        private readonly string product, version;
        private readonly bool enabled;

        public Logger(string productName, string productVersion, bool isCollection, bool enabled)
        {
            product = productName;
            version = productVersion;
            this.enabled = enabled;
            FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                Templates.Localization.strings.CompanyName, productName, "errors.log");
        }

        public string FilePath { get; }

        public void AddException(string place, Exception e)
        {
            if (!enabled)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.AppendAllText(FilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {product} {version} {place}: {e}{Environment.NewLine}");
        }
    }

    public interface IMainModule
    {
        ADXExcelAppEvents GetEvents();
        ADXAddinModule Instance { get; }
    }

    public interface IModule
    {
        void EnableButtons(bool enable);
        void Undo(string operationId);
    }

    /// <summary>Keeps the add-in's modules so their ribbon buttons can be enabled or disabled together.</summary>
    public static class EnableButtonsManager
    {
        private static readonly List<IModule> modules = new List<IModule>();

        public static void InitializeManager(IMainModule mainModule) => modules.Clear();

        public static void Add(IModule module) => modules.Add(module);
    }

    /// <summary>Forms the library keeps for the add-in's lifetime; the stand-in keeps none, so there is nothing to dispose.</summary>
    public static class FormsManager
    {
        public static void DisposeStatic()
        {
        }
    }
}

namespace AddinExpress.AddIns.Common.Windows
{
    public static class WinAPI
    {
        public static int GetUserDefaultLCID() => CultureInfo.CurrentCulture.LCID;
    }
}

namespace AddinExpress.AddIns.Marketing
{
    /// <summary>The same notices, under the name AddinManager.cs reaches as Marketing.MarketingUtils.</summary>
    public static class MarketingUtils
    {
        public static void ShowMarketingNoticeIfNeeded(Templates.AdxThreadInfoProperties properties) =>
            Common.Marketing.MarketingUtils.ShowMarketingNoticeIfNeeded(properties);
    }
}

namespace AddinExpress.AddIns.Common.Marketing
{
    /// <summary>Marketing notices are not rebuilt: nothing is shown.</summary>
    public static class MarketingUtils
    {
        public static void ShowMarketingNoticeIfNeeded(Templates.AdxThreadInfoProperties properties)
        {
        }
    }
}
