// Stand-in for the maker's template library (AddinExpress.AddIns.Templates, AdxHelper, AddIns.Templates.Statistic): licence settings, about/trial forms, help.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace AddinExpress.AddIns.Templates
{
    public enum IxnenexAddinBuyNowUrlCode
    {
        SplitTableWizard
    }

    /// <summary>What the licence check is told about a product; the stand-in's licence server needs none of it.</summary>
    public class AdxThreadInfoProperties
    {
        public void Init(Type licenceType, ResourceManager productStrings, ResourceManager productResources, Assembly productAssembly,
            Icon icon, IxnenexAddinBuyNowUrlCode buyNowUrlCode)
        {
        }
    }

    public class RegistratorInfo
    {
        public RegistratorInfo(string productName, string supportMail, string siteUrl, string buyUrl, string version,
            string helpFilePath, object licence, object owner)
        {
            ProductName = productName;
            SupportMail = supportMail;
            SiteUrl = siteUrl;
            BuyUrl = buyUrl;
            Version = version;
        }

        public string ProductName { get; }
        public string SupportMail { get; }
        public string SiteUrl { get; }
        public string BuyUrl { get; }
        public string Version { get; }
    }

    /// <summary>A small dialog: text, links that open in the browser, and a Close button.</summary>
    public class InfoForm : Form
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };

        protected InfoForm(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            MinimumSize = new Size(300, 0);
            Controls.Add(panel);
        }

        protected void AddText(string text) => panel.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0) });

        protected void AddLink(string text, string url)
        {
            var link = new LinkLabel { Text = text, AutoSize = true };
            link.LinkClicked += (s, e) => AdxHelper.adxHtmlHelp.Open(url);
            panel.Controls.Add(link);
        }

        protected void AddButton(string text, DialogResult result)
        {
            var button = new Button { Text = text, DialogResult = result };
            panel.Controls.Add(button);
            AcceptButton = CancelButton = button;
        }
    }

    public class aboutForm : InfoForm
    {
        public aboutForm(RegistratorInfo info) : base("About " + info.ProductName)
        {
            AddText($"{info.ProductName}\nVersion {info.Version}\n\u00A9 {Localization.strings.CompanyName}");
            AddLink("Visit the web site", info.SiteUrl);
            AddLink("Contact support", info.SupportMail);
            AddLink("Buy now", info.BuyUrl);
            AddButton("Close", DialogResult.OK);
        }

        public aboutForm(RegistratorInfo info, Control centerInControl) : this(info)
        {
            StartPosition = FormStartPosition.Manual;
            Load += (s, e) => Location = centerInControl.PointToScreen(new Point((centerInControl.Width - Width) / 2, (centerInControl.Height - Height) / 2));
        }
    }

    public class trialForm : InfoForm
    {
        public trialForm(RegistratorInfo info) : base(info.ProductName)
        {
            AddText($"This is a trial version of {info.ProductName}.\nBuy a licence to keep using it after the trial period.");
            AddLink("Buy now", info.BuyUrl);
            AddLink("Contact support", info.SupportMail);
            AddButton("Continue", DialogResult.OK);
        }
    }
}

namespace AdxHelper
{
    public static class adxHtmlHelp
    {
        /// <summary>The address last opened (for tests).</summary>
        public static string LastUrl { get; private set; }

        /// <summary>Opens the help link; a "{0}" in it takes the host's version.</summary>
        public static void ShowHelpWithHostVersion(string link, object hostVersion) => Open(string.Format(link, hostVersion));

        /// <summary>Opens a web or mail address in the user's program for it; no program is no error.</summary>
        public static void Open(string url)
        {
            LastUrl = url;
            try
            {
                Process.Start(url);
            }
            catch (Exception)
            {
            }
        }
    }
}

namespace AddIns.Templates.Statistic
{
    public enum Addin
    {
        xlSplitTable
    }

    public enum IncreaseType
    {
        Completed,
        Uncompleted
    }

    /// <summary>Usage statistics are not rebuilt: nothing is counted.</summary>
    public static class Statistic
    {
        public static void Increase(Addin addin, IncreaseType type)
        {
        }
    }
}
