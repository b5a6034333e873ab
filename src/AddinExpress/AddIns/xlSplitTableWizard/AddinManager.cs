/*
 * Builds the Excel ribbon button that starts the split wizard, guards each launch with a chain of
 * launch-condition checks, and reacts to two registered window messages that report the result and
 * activate a workbook. The add-in module constructs the manager and passes itself in. The
 * constructor hooks the module's initialize, startup, finalize and send-message events, so
 * lifecycle work arrives through those handlers. ShowInputBox and SelectRange share
 * xlStartAddress: the first records the selection before Excel's input box opens, and the second
 * restores that address when the pick is cancelled. COM objects fetched from Excel are released in
 * finally blocks or right after use.
 */
using AddinExpress.AddIns.Common;
using AddinExpress.AddIns.Windows;
using AddinExpress.AddIns.xlSplitTableWizard.Localization;
using AddinExpress.AddIns.XL;
using AddinExpress.AddIns.XL.LaunchConditions;
using AddinExpress.MSO;
using AdxHelper;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.AddIns.xlSplitTableWizard
{
    /// <summary>
    /// Connects the Excel ribbon button to the split wizard and handles messages posted back after
    /// it runs. The constructor stores this object as the static instance that GetInstance returns.
    /// </summary>
    internal class AddinManager : IModule
    {
        /// <summary>
        /// Cached host application, filled from the module by whichever of RunWizard, ShowInputBox
        /// or SelectRange runs first.
        /// </summary>
        private Excel._Application xlApp = null;
        internal ADXAddinModule module = null;
        private ADXExcelAppEvents events = null;
        /// <summary>
        /// Created on the first read of Reg and reused afterwards.
        /// </summary>
        private adxRegistry _reg = null;
        public adxRegistry Reg
        { get
            {
                if (_reg == null)
                    _reg = new adxRegistry();
                return _reg;
            } }
        /// <summary>
        /// Set on every construction, so GetInstance returns the manager created last, or null
        /// before any has been created.
        /// </summary>
        private static AddinManager instance = null;
        private ADXRibbonButton ribbonButton1 = null;
        private ADXRibbonGroup ribbonGroup = null;
        private bool ribbonCreated = false;
        internal string workbookNameToActivate = null;

        /// <summary>
        /// Created on the first read of Logger, tagged with the product name and the running
        /// assembly's version.
        /// </summary>
        private static Logger logger = null;

        /// <summary>
        /// Constant false, so every !IsCollection branch below is taken.
        /// </summary>
        internal static bool IsCollection => false;
        public static Logger Logger
        {
            get
            {
                if (logger == null)
                    logger = new Logger(strings.ProductName, Assembly.GetExecutingAssembly().GetName().Version.ToString(), IsCollection, true);
                return logger;
            }
        }

        internal static AddinManager GetInstance()
        {
            return instance;
        }

        #region adxRegistry
        /// <summary>
        /// Recomputed on every read; adxRegistry reads and writes all of its settings under this
        /// key.
        /// </summary>
        public static string OptionsKey { get => adxRegSettings.GetOptionsRegistryKey(strings.ProductName, string.Empty); }
        #endregion
        internal ADXAddinModule Module
        {
            get { return module; }
        }


        /// <summary>
        /// Local address of the selection that ShowInputBox captures before the input box opens;
        /// SelectRange reads it back when the pick is cancelled.
        /// </summary>
        private string xlStartAddress = string.Empty;
        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string within a session, so a
        /// sender that registers this string reaches the first branch of onModule_SendMessage.
        /// </summary>
        internal uint uiUserMsg = NativeMethods.RegisterWindowMessage("WM_ADDIN_SPLITTOWORKSHEETS");
        internal uint uiUserMsgActivateWorkbook = NativeMethods.RegisterWindowMessage("WM_ADDIN_SPLITTOWORKSHEETS_ACTIVATE");
        /// <summary>
        /// An empty value means there is no result to report, and the first message branch then
        /// shows nothing and skips the AdxThreadInfoCheck call.
        /// </summary>
        internal string stResultMessage = string.Empty;
        /// <summary>
        /// Opened through the shell only when the user confirms the result message and the folder
        /// still exists.
        /// </summary>
        internal string stFolderPath = string.Empty;

        internal AddinManager(IMainModule mainModule)
        {
            // Display settings are keyed by the same options registry key that OptionsKey returns.
            DisplayModeParameters.Instance = new DisplayModeParameters(adxRegSettings.GetOptionsRegistryKey(strings.ProductName, string.Empty));
            // The button manager is set up from the main module before this object is added to it
            // as an IModule.
            EnableButtonsManager.InitializeManager(mainModule);
            EnableButtonsManager.Add(this);
            // Set before the module events are hooked, so a handler that calls GetInstance already
            // gets this object.
            instance = this;
            this.events = mainModule.GetEvents();
            this.module = mainModule.Instance;
            this.module.AddinInitialize += new ADXEvents_EventHandler(onModule_AddinInitialize);
            this.module.AddinStartupComplete += new ADXEvents_EventHandler(onModule_AddinStartupComplete);
            this.module.AddinFinalize += new ADXEvents_EventHandler(onModule_AddinFinalize);
            this.module.OnSendMessage += new ADXSendMessage_EventHandler(onModule_SendMessage);
        }

        void onModule_AddinInitialize(object sender, EventArgs e)
        {
            // Initializes the shared Excel utilities with the host application, then switches this
            // thread to Excel's culture so later formatting and parsing on it follow Excel's
            // settings.
            if (!IsCollection)
            {
                adxExcelUtils.Initialize(this.module.HostApplication as Excel._Application);
                Thread.CurrentThread.CurrentCulture = adxExcelUtils.Application.excelCulture;
            }
        }

        void onModule_AddinStartupComplete(object sender, EventArgs e)
        {
            var app = this.module.HostApplication as Excel._Application;
            // With the null-conditional check, a missing host counts as not user controlled; the
            // warning appears only when a user is running Excel and its version is not recognised.
            if (app?.UserControl == true && !IsCollection && adxExcelUtils.Application.appVersion == ExcelVersion.Unknown)
            {
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                Messages.ShowWarning(AddinImages.split_table_all_16_64, string.Format(Templates.Localization.messages.NotSupportVersionFormat, strings.ProductName, version), strings.ProductNameShort);
            }
        }

        void onModule_AddinFinalize(object sender, EventArgs e)
        {
            if (!IsCollection)
            {
                // Disposes the forms kept in static state when the add-in unloads.
                FormsManager.DisposeStatic();
            }
        }

        private void onModule_SendMessage(object sender, ADXSendMessageEventArgs e)
        {
            // Messages with any other id fall through both branches and are ignored.
            if (e.Message == this.uiUserMsg)
            {
                if (this.stResultMessage != string.Empty)
                {
                    // The folder opens only if the user answers OK and the path is non-empty and
                    // exists; the BuyOnly AdxThreadInfoCheck below runs whatever the answer was.
                    if (Messages.ShowInformation(AddinImages.split_table_all_16_64, this.stResultMessage, Localization.ui.WizardTitle) == DialogResult.OK)
                        if (this.stFolderPath != string.Empty && Directory.Exists(this.stFolderPath))
                            Process.Start(this.stFolderPath);
                    new AdxThreadInfoCheck(true).Execute(Consts.GetThreadInfoProperties(), AdxThreadInfoCheck.DialogueMode.BuyOnly, DisplayModeParameters.Instance);
                }
            }
            else if (e.Message == this.uiUserMsgActivateWorkbook)
            {
                // Reads the workbook name from the field, so it must be set before this message
                // arrives; a null or empty name does nothing.
                if (!string.IsNullOrEmpty(this.workbookNameToActivate))
                {
                    Excel.Workbook wbActivate = null;
                    Excel.Workbooks wbsActivate = null;
                    try
                    {
                        wbsActivate = adxExcelUtils.Application.Workbooks;
                        if (wbsActivate != null)
                        {
                            // The Workbooks indexer throws when no open workbook has this name,
                            // and the catch turns that into a silent return.
                            wbActivate = wbsActivate[this.workbookNameToActivate];
                            wbActivate?.Activate();
                        }
                        // Both returns still pass through finally, which releases the collection
                        // and workbook COM objects in either case.
                        return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    finally
                    {
                        if (wbsActivate != null) adxUtils.ReleaseComObject(wbsActivate);
                        wbsActivate = null;
                        if (wbActivate != null) adxUtils.ReleaseComObject(wbActivate);
                        wbActivate = null;
                    }
                }
            }
        }

        /// <summary>
        /// Click handler wired to the button by GetRibbonGroup or GetRibbonBox.
        /// </summary>
        private void onRibbonButton_Click(object sender, IRibbonControl control, bool pressed)
        {
            RunWizard();
        }


        void IModule.EnableButtons(bool enable)
        {
            EnableButtons(enable);
        }

        /// <summary>
        /// A request made before the ribbon button exists is not remembered.
        /// </summary>
        private void EnableButtons(bool enabled)
        {
            if (this.ribbonButton1 != null)
                this.ribbonButton1.Enabled = enabled;
        }

        /// <summary>
        /// Each guard returns early on failure, in this order: the host must not be null, the click
        /// must come from a user-controlled Excel, the Excel version must be known, and a workbook
        /// must be open and editable. Only after all of them pass does the wizard run.
        /// </summary>
        private void RunWizard()
        {
            if (LaunchConditions.Check(AddinImages.split_table_all_16_64, strings.ProductNameShort, LaunchConditions.lcKind.MustNotBeNull) == LaunchConditions.CheckResult.Failed)
                return;

            if (!LaunchConditions.IsUserControlWhenRibbonClick(Localization.ui.WizardTitle))
                return;

            if (this.xlApp == null)
                this.xlApp = module.HostApplication as Excel._Application;

            if (adxExcelUtils.Application.appVersion == ExcelVersion.Unknown)
            {
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                Messages.ShowWarning(AddinImages.split_table_all_16_64, string.Format(Templates.Localization.messages.NotSupportVersionFormat, strings.ProductName, version), strings.ProductNameShort);
                return;
            }

            if (LaunchConditions.Check(AddinImages.split_table_all_16_64, Localization.ui.WizardTitle, LaunchConditions.lcKind.MustBeInWorkbook, LaunchConditions.lcKind.MustBeEditable) == LaunchConditions.CheckResult.Failed)
                return;

            // ReleaseMemory runs even when the wizard throws, and the exception still propagates
            // to the caller.
            try
            {
                swwWizard.Execute();
            }
            finally
            {
                adxExcelUtils.ReleaseMemory();
            }
        }

        /// <summary>
        /// Records the current selection's local address, then opens Excel's input box; the value
        /// it returns is released if it is a COM object and otherwise dropped.
        /// </summary>
        internal void ShowInputBox()
        {
            if (this.xlApp == null)
                this.xlApp = module.HostApplication as Excel._Application;
            // A selection that is not a range, such as a chart, gives null, and xlStartAddress
            // then keeps its previous value.
            Excel.Range tmpRange = this.xlApp.Selection as Excel.Range;
            try
            {
                if (tmpRange != null)
                    this.xlStartAddress = adxRangeUtils.GetLocalAddress(tmpRange);
            }
            catch (Exception exc)
            {
                // A failure reading the address is logged, and the input box still opens
                // afterwards.
                Logger.AddException(nameof(ShowInputBox), exc);
            }
            finally
            {
                if (tmpRange != null) adxUtils.ReleaseComObject(tmpRange);
            }

            try
            {
                object obj = this.xlApp.InputBox("Select range",
                    System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing,
                    System.Type.Missing, System.Type.Missing, System.Type.Missing);

                // Cancel makes the input box return the Boolean False, which needs no release;
                // only COM results are released.
                if (obj != null && obj.GetType().IsCOMObject)
                    adxUtils.ReleaseComObject(obj);
            }
            catch (Exception exc)
            {
                Logger.AddException(nameof(ShowInputBox), exc);
            }
        }

        /// <summary>
        /// True when the range fails either check, being bound to a worksheet or having exactly one
        /// area; for example, two blocks picked with Ctrl give two areas and return true.
        /// </summary>
        internal static bool RangeIsNotValid(Excel.Range range)
        {
            return LaunchConditions.Check(AddinImages.split_table_all_16_64, Localization.ui.WizardTitle, LaunchConditions.lcKind.MustBoundToWorksheet, LaunchConditions.lcKind.ExactlyOneAreaMustBeSelected, range) == LaunchConditions.CheckResult.Failed;
        }

        /// <summary>
        /// Applies a range picked for the active wizard. On cancel it goes back to the address
        /// saved by ShowInputBox and restores that text in the wizard; otherwise it resolves the
        /// given address. Any exception is logged.
        /// </summary>
        internal void SelectRange(string address, bool cancel)
        {
            try
            {
                // With no wizard open there is nothing to update.
                if (swwWizard.ActiveWizard == null)
                    return;

                if (this.xlApp == null)
                    this.xlApp = module.HostApplication as Excel._Application;

                Excel.Range tempRange = null;

                if (cancel)
                {
                    tempRange = adxRangeUtils.RangeByAddressLocal(this.xlStartAddress);
                    swwWizard.ActiveWizard.SetRangeText(this.xlStartAddress);
                }
                else
                {
                    tempRange = adxRangeUtils.RangeByAddressLocal(address);
                }

                if (tempRange != null)
                {
                    // An invalid range is released and the wizard is left unchanged.
                    if (RangeIsNotValid(tempRange))
                    {
                        adxUtils.ReleaseComObject(tempRange);
                        return;
                    }

                    Excel._Worksheet tempSheet = tempRange.Worksheet;
                    if (tempSheet != null)
                    {
                        // The sheet is activated first so that ActiveSheet on the next line is
                        // this range's worksheet.
                        tempSheet.Activate();
                        swwWizard.ActiveWizard.ActionProcess.SourceSSR.RangeSheet = adxExcelUtils.Application.ActiveSheet as Excel.Worksheet;
                        // On the first tab the range is cut down to its used data and then
                        // expanded before it is selected; on any other tab it is selected as
                        // given.
                        if (swwWizard.ActiveWizard.tabControl.ActiveTabIndex == 0)
                        {
                            tempRange = adxRangeUtils.GetUsedDataRange(tempRange);
                            tempRange = adxRangeUtils.ExpandRange(tempRange, false, true, true);
                        }
                        tempRange.Select();
                        // The wizard's text is written from the final range, so it matches the
                        // selection Excel now shows.
                        swwWizard.ActiveWizard.SetRangeText(adxRangeUtils.GetLocalAddress(tempRange));
                        adxUtils.ReleaseComObject(tempSheet);
                    }
                    adxUtils.ReleaseComObject(tempRange);
                    // Gives focus back to the wizard form after the sheet and range were activated
                    // in Excel.
                    if (swwWizard.ActiveWizard != null)
                        swwWizard.ActiveWizard.Activate();
                }
            }
            catch(Exception exception)
            {
                Logger.AddException(nameof(SelectRange), exception);
            }
        }

        #region Help/About dialog, help, demo
        private void ShowHelpAbout()
        {
            // Runs only when Excel started the add-in normally; the about form and the help page
            // open only when the check reports exist as false.
            if (this.module.StartMode == ADXStartMode.adxNormalHostStart)
            {
                using (AdxThreadInfo thInfo = new AdxThreadInfo(Consts.GetThreadInfoProperties()))
                {
                    new AdxThreadInfoCheck(false).Execute(thInfo, out var exist);
                    if (!exist)
                    {
                        thInfo.ShowAboutForm(true);
                        adxHtmlHelp.ShowHelpWithHostVersion(strings.ProductHelpLink, adxExcelUtils.Application.HelpUrlOfficeVersion);
                    }
                }
            }
        }

        public static void ShowMarketingNoticeIfNeeded()
        {
            // Delegates to the shared marketing helper with a freshly built thread-info property
            // set.
            Marketing.MarketingUtils.ShowMarketingNoticeIfNeeded(Consts.GetThreadInfoProperties());
        }
        #endregion Help/About dialog

        #region Creating ribbon UI
        /// <summary>
        /// Adds a shared group to the given tab and fills it through GetRibbonGroup; the group Id
        /// set here is the one GetRibbonGroup checks for, so the two must stay equal.
        /// </summary>
        public void GetRibbonTab(ADXRibbonTab tab)
        {
            this.ribbonGroup = new ADXRibbonGroup(tab.Container);
            tab.Controls.Add(this.ribbonGroup);

            this.ribbonGroup.Shared = true;
            this.ribbonGroup.ImageTransparentColor = Color.Transparent;
            this.ribbonGroup.Ribbons = ADXRibbons.msrExcelWorkbook;
            this.ribbonGroup.Caption = Localization.ui.swwRibbonGroup;

            this.ribbonGroup.Id = "TabIxnenex_GroupSplit";

            // When short tab names are required for the module's window, the tab caption is
            // replaced with the shorter localized text.
            if (DPIUtils.IsShortRibbonTabNames(this.module.NativeWindowHandle))
                tab.Caption = Localization.ui.RibbonTabCollection144;
            this.ribbonGroup.Glyph = AddinImages.transform_group;
            GetRibbonGroup(this.ribbonGroup);
        }

        /// <summary>
        /// Creates the wizard button in a group that has the matching Id. Because of ribbonCreated,
        /// this method and GetRibbonBox create at most one button between them: whichever runs
        /// first wins, and later calls do nothing.
        /// </summary>
        public void GetRibbonGroup(ADXRibbonGroup group)
        {
            if (!this.ribbonCreated && group != null && group.Id == "TabIxnenex_GroupSplit")
            {
                // The button is created in the module's component container.
                this.ribbonButton1 = new ADXRibbonButton(module.GetContainer());
                group.Controls.Add(this.ribbonButton1);
                this.ribbonButton1.Caption = Localization.ui.swwRibbonWizardButton;
                this.ribbonButton1.Id = "TabIxnenex_GroupSplit_ButtonSplitTable";
                this.ribbonButton1.Size = ADXRibbonXControlSize.Large;
                this.ribbonButton1.ScreenTip= Localization.ui.swwRibbonWizardButtonScreenTip;
                this.ribbonButton1.SuperTip = Localization.ui.swwRibbonWizardButtonSuperTip;
                this.ribbonButton1.ImageTransparentColor = Color.Transparent;
                ribbonButton1.Ribbons = ADXRibbons.msrExcelWorkbook;
                this.ribbonButton1.OnClick += new ADXRibbonOnAction_EventHandler(this.onRibbonButton_Click);
                this.ribbonButton1.Glyph = AddinImages.split_table_all_16_64;
                this.ribbonCreated = true;
            }
        }

        /// <summary>
        /// Places the same button in a box that has the Id checked below, under a different button
        /// Id, sharing the ribbonCreated guard with GetRibbonGroup.
        /// </summary>
        public void GetRibbonBox(ADXRibbonBox box)
        {
            if (!this.ribbonCreated && box != null && box.Id == "TabIxnenexTools_GroupTransform_Box1")
            {
                this.ribbonButton1 = new ADXRibbonButton(this.module.GetContainer());
                box.Controls.Add(this.ribbonButton1);
                this.ribbonButton1.Caption = Localization.ui.swwRibbonWizardButton;
                this.ribbonButton1.Id = "TabIxnenexTools_GroupTransform_ButtonSplitTable";
                this.ribbonButton1.Size = ADXRibbonXControlSize.Large;
                this.ribbonButton1.ScreenTip = Localization.ui.swwRibbonWizardButtonScreenTip;
                this.ribbonButton1.SuperTip = Localization.ui.swwRibbonWizardButtonSuperTip;
                this.ribbonButton1.ImageTransparentColor = Color.Transparent;
                ribbonButton1.Ribbons = ADXRibbons.msrExcelWorkbook;
                this.ribbonButton1.OnClick += new ADXRibbonOnAction_EventHandler(this.onRibbonButton_Click);
                this.ribbonButton1.Glyph = AddinImages.split_table_all_16_64;
                this.ribbonCreated = true;
            }
        }

        public void Undo(string operationId)
        {

        }
        #endregion Creating ribbon UI
    }
}
