/*
 * Runs a five-page wizard inside Excel that gathers a source range, key columns, a destination and
 * naming options, then hands them to an ActionProcess that splits the table. Execute is the entry
 * point: it checks the active sheet and the license, builds the single form, shows it modally and,
 * once it closes, reports the result and restores Excel state. Each forward page change passes
 * through onTabControl_TabChanging, which validates the page being left and copies its controls
 * into ActionProcess.SourceSSR. onTabControl_TabChanged then prepares the page being entered.
 * Finish runs ProcessData, and ActionProcess events update the finish page and set DialogResult.
 */
namespace AddinExpress.AddIns.xlSplitTableWizard {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using AdxHelper;
    using AddinExpress.AddIns.Common;
    using AddinExpress.AddIns.Windows;
    using AddinExpress.AddIns.AdxControls;
    using AddinExpress.AddIns.XL;
    using AddinExpress.AddIns.Templates.CustomControls;
    using AddinExpress.AddIns.Templates.Localization;
    using AddinExpress.AddIns.xlSplitTableWizard.Actions;
    using AddinExpress.AddIns.xlSplitTableWizard.Localization;
    using AddinExpress.AddIns.xlSplitTableWizard.Classes;
    [ComVisible(false)]
    public partial class swwWizard : FloatingForm {
        /// <summary>
        /// Holds the split settings in SourceSSR and performs the run. Only the constructor that
        /// takes thread info creates it. Every handler below reads it, so it must exist before any
        /// page event fires.
        /// </summary>
        public ActionProcess ActionProcess;
        /// <summary>
        /// Assigned only in the thread-info constructor and passed to the ActionProcess it creates.
        /// ProcessData saves it before a run. The wizard reads CopyFormats and IgnoreExtraSpaces
        /// from it and writes CopyFormats.
        /// </summary>
        public readonly AppOptions Options;
        /// <summary>
        /// Draws the step indicator on whichever page PaintControl names, using the 1-based
        /// LineStep. Navigation methods update both values, and every page's Paint handler forwards
        /// to it.
        /// </summary>
        protected StepsPainter stepsPainter;
        /// <summary>
        /// The Next, Back and Finish Click handlers only invoke these chains. ConnectButtonHandlers
        /// can then rewire the behaviour without touching the Click subscriptions made in
        /// InitializeComponent.
        /// </summary>
        private EventHandler btnNextClickHandler;
        private EventHandler btnBackClickHandler;
        private EventHandler btnFinishClickHandler;
        /// <summary>
        /// Index into textBoxSaveTo.Buttons. InitializeComponent adds buttonBrowse as the only
        /// button, so index 0 is the browse button that applyLanguage wires to
        /// edbtnSaveTo_ButtonClick.
        /// </summary>
        private const int WorkbookImageIndex = 0;
        private const int WorksheetImageIndex = 1;
        /// <summary>
        /// Caps the lines shown in the finish page's key column list. Past this count,
        /// GetFormattedCombinedColumnsList replaces the last two lines with an ellipsis line and a
        /// total.
        /// </summary>
        private const int MAX_SHOWED_KEY_COLUMNS_COUNT = 10;
        /// <summary>
        /// Created in both constructors and disposed in DestroyHandle. on_Shown uses it to post a
        /// delayed callback that fixes the minimum size.
        /// </summary>
        internal AsyncDispatcher AsyncDispatcher { get; private set; }

        /// <summary>
        /// Resolves the host application on each read. The `as` cast yields null if the host object
        /// is not an Excel application. refreshWBNames receives this value when it lists open
        /// workbooks.
        /// </summary>
        public Microsoft.Office.Interop.Excel._Application ExcelApp {
            get { return AddinManager.GetInstance().Module.HostApplication as Microsoft.Office.Interop.Excel._Application; }
        }

        /// <summary>
        /// The one running wizard. Execute returns at once while it is set, so only one wizard can
        /// be open. Execute's finally disposes the form and clears this field, which allows the
        /// next launch.
        /// </summary>
        private static swwWizard activeForm;
        internal static swwWizard ActiveWizard { get { return swwWizard.activeForm; } }
        /// <summary>
        /// Builds only the controls, the dispatcher and the step painter. It creates no
        /// ActionProcess or Options, applies no localized text and wires no button chains, so
        /// ActionProcess stays null on forms made this way.
        /// </summary>
        internal swwWizard() {
            InitializeComponent();
            this.AsyncDispatcher = new AsyncDispatcher();
            this.wizardStepControl2.CaptionSuperToolTipImage = AddinDPIImages.split_table;
            this.stepsPainter = new AddinExpress.AddIns.Common.StepsPainter(this.tabPageSelectTable, 1, this.stepsCount, true);
        }
        /// <summary>
        /// Order matters: InitializeComponent must run before the language and handlers, and
        /// ActionProcess must exist before InitializeUserObjects, which reads SourceSSR.
        /// </summary>
        internal swwWizard(AdxThreadInfo threadInfo) {
            this.AsyncDispatcher = new AsyncDispatcher();
            InitializeComponent();
            this.wizardStepControl2.CaptionSuperToolTipImage = AddinDPIImages.split_table;
            // Gives the bottom panel the same license properties that Execute and ProcessData use
            // for their checks.
            this.panelBottom.ThreadInfoProperties = Consts.GetThreadInfoProperties();
            // Selection tracking stays off while the form is built. InitializeUserObjects turns it
            // back on as its last step.
            this.SelectionManager.Enabled = false;
            this.EnableDock = false;
            this.Flat = false;
            this.applyLanguage();
            this.stepsPainter = new AddinExpress.AddIns.Common.StepsPainter(this.tabPageSelectTable, 1, this.stepsCount, true);
            // Fills the Next, Back and Finish chains. Before this call the button Click handlers
            // find null chains and do nothing.
            this.ConnectButtonHandlers();
            this.Options = new AppOptions();
            this.ActionProcess = new ActionProcess(this.Options);
            // Route the run's progress to the finish page bar.
            this.ActionProcess.ProgressIndicator = new ProgressBarInterfaceAdapter(this.progressSearch);
            // Whenever SourceSSR fills its column names, fillTable rebuilds or refreshes the key
            // column table from the new range.
            this.ActionProcess.SourceSSR.AfterFillColumnNames += new AfterFillColumnNamesDelegate(onSource_AfterFillColumnNames);
            this.ActionProcess.BeforeStart += new ActionProcess.ActionProcessEvent(onActionProcess_BeforeStart);
            this.ActionProcess.AfterFinish += new ActionProcess.ActionProcessFinishEvent(onActionProcess_AfterFinish);
            this.ActionProcess.ProcessRows += new ActionProcess.ActionProcessEvent(onActionProcess_ProcessRows);
            this.InitializeUserObjects();
            // Must follow InitializeUserObjects so that its license restrictions overwrite the
            // button defaults that RefreshButtons just set.
            this.UpdateState(threadInfo);
            // Address checking and live selection on the range box are switched on only after
            // InitializeUserObjects has written the initial address without events.
            this.textBoxRange.CheckRangeAddress = true;
            this.textBoxRange.SelectRange = true;
            // Repaint the tab control so the first page shows its prefilled address and the button
            // layout at once.
            this.tabControl.Refresh();
        }
        protected override void DestroyHandle() {
            // Disposed before the base class destroys the handle, which ties any still-pending
            // callback posted in on_Shown to the window's lifetime.
            this.AsyncDispatcher.Dispose();
            base.DestroyHandle();
        }
        /// <summary>
        /// Replaces the texts set in InitializeComponent with localized strings, so it must run
        /// after InitializeComponent. labelSingleRangeAction receives a format string here, and
        /// FillProcessingPageInfo later fills in its placeholder.
        /// </summary>
        private void applyLanguage() {
            // Form
            this.Text = Localization.ui.WizardTitle;
            // bottom
            this.buttonBack.Text = Localization.ui.btnBack;
            this.buttonStop.Text = Localization.ui.btnStop;
            this.buttonCancel.Text = Localization.ui.btnCancel;
            this.buttonNext.Text = Localization.ui.btnNext;
            this.buttonFinish.Text = Localization.ui.btnFinish;
            // headers
            this.wizardStepControl1.CaptionText = Localization.ui.headerToolTipStep1Caption;
            this.wizardStepControl1.StepText = Localization.ui.headerToolTipStep1Text;
            this.wizardStepControl2.CaptionText = Localization.ui.headerToolTipStep2Caption;
            this.wizardStepControl2.StepText = Localization.ui.headerToolTipStep2Text;
            this.wizardStepControl3.CaptionText = Localization.ui.headerToolTipStep3Caption;
            this.wizardStepControl3.StepText = Localization.ui.headerToolTipStep3Text;
            this.wizardStepControl4.CaptionText = Localization.ui.headerToolTipStep4Caption;
            this.wizardStepControl4.StepText = Localization.ui.headerToolTipStep4Text;
            this.wizardStepControl5.CaptionText = Localization.ui.headerToolTipStep5Caption;
            this.wizardStepControl5.StepText = Localization.ui.headerToolTipStep5Text;
            // Panel
            this.labelSelectedCountSSR.Text = "";
            this.labelActionSaveName.Text = Localization.ui.labelActionSaveName1;
            this.labelCurrentSettings.Text = Localization.ui.labelCurrentSettings;
            this.labelFinishMessage.Text = Localization.ui.lblFinishMessage;
            this.labelRowsCountLabel.Text = Localization.ui.lblRowsCountLabel;
            this.labelKeyColumnsCaption.Text = Localization.ui.labelKeyColumnsCaption;
            this.labelSingleRangeAction.Text = Localization.ui.lblSingleRangeAction;
            this.labelSelectDataRange.Text = Localization.ui.lblSelectDataRange;
            // TableList
            this.tableColumnNames.Caption = Localization.ui.NamesColumnSSR;
            this.tableColumnFirstRowContent.Caption = Localization.ui.FirstRangeRowContentSSR;
            // Panel
            this.checkBoxDataRangeHasHeader.Text = Localization.ui.cbDataRangeHasHeader;
            this.labelActionSplitTo.Text = Localization.ui.lbActionSplitTo;
            this.labelActionSaveTo.Text = Localization.ui.lbActionSaveTo2;
            this.labelHeaderAndFormatting.Text = Localization.ui.labelHeaderAndFormatting;
            this.checkBoxCopyFormats.Text = Localization.ui.cbCopyFormats;
            this.labelAddText.Text = Localization.ui.labelAddText;
            this.checkBoxActionCopyHeader.Text = Localization.ui.chedActionCopyHeader;
            this.checkBoxActionEnd.Text = Localization.ui.chedActionEnd;
            this.checkBoxActionBegin.Text = Localization.ui.chedActionBegin;
            this.radioCurrentWB.Text = Localization.ui.rgSplitTo1;
            this.radioNewWB.Text = Localization.ui.rgSplitTo2;
            this.radioMultipleWB.Text = Localization.ui.rgSplitTo3;
            this.radioKeyValues.Text = Localization.ui.rgWorkSheetName1;
            this.radioNumber.Text = Localization.ui.rgWorkSheetName2;
            this.textBoxSaveTo.Buttons[WorkbookImageIndex].Image = DPIImages.Dots3;
            // The browse button is wired here and not in InitializeComponent. A second call to
            // applyLanguage would attach edbtnSaveTo_ButtonClick twice.
            this.textBoxSaveTo.Buttons[WorkbookImageIndex].Click += new EventHandler(edbtnSaveTo_ButtonClick);
        }
        /// <summary>
        /// Invoked when a key has been pressed down and is sent to the form with the input focus.
        /// </summary>
        /// <param name="msg">Windows message to process.</param>
        /// <param name="keyData">The keyboard key that has been pressed</param>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            // F1 opens the product help for the host Excel version. Returning true marks the key
            // as handled so base processing does not see it.
            if(keyData == Keys.F1) {
                adxHtmlHelp.ShowHelpWithHostVersion(Localization.strings.ProductHelpLink, adxExcelUtils.Application.HelpUrlOfficeVersion);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Prepares the first page at construction time. The TabChanged handler is called directly
        /// so that the range prefill, focus and button layout run before the form is shown.
        /// </summary>
        private void InitializeUserObjects() {
            this.tabControl.ActiveTab = this.tabPageSelectTable;
            // A sheet that is marked final or protected makes this call throw a warning. The
            // exception leaves the constructor, activeForm is never assigned, and Execute's catch
            // shows the message.
            this.onTabControl_TabChanged(tabControl, new EventArgs());
            // Remembers the sheet that was active at start. TabChanging reactivates it before
            // resolving the typed address, so a local address resolves against this sheet.
            this.ActionProcess.SourceSSR.RangeSheet = adxExcelUtils.Application.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
            this.RefreshButtons();
            this.SelectionManager.Enabled = true;
        }
        /// <summary>
        /// Delegate.RemoveAll strips every occurrence of a matching target and method from each
        /// chain. Calling connect again therefore never stacks duplicate handlers.
        /// </summary>
        private void DisconnectButtonHandlers() {
            this.btnNextClickHandler = (EventHandler)Delegate.RemoveAll(this.btnNextClickHandler, new EventHandler(this.internalNextClick));
            this.btnBackClickHandler = (EventHandler)Delegate.RemoveAll(this.btnBackClickHandler, new EventHandler(this.internalBackClick));
            this.btnFinishClickHandler = (EventHandler)Delegate.RemoveAll(this.btnFinishClickHandler, new EventHandler(this.internalFinishClick));
        }
        /// <summary>
        /// Disconnect first, so each chain holds exactly one internal handler after this call,
        /// however often it runs.
        /// </summary>
        private void ConnectButtonHandlers() {
            this.DisconnectButtonHandlers();
            this.btnNextClickHandler += new EventHandler(this.internalNextClick);
            this.btnBackClickHandler += new EventHandler(this.internalBackClick);
            this.btnFinishClickHandler += new EventHandler(this.internalFinishClick);
        }
        /// <summary>
        /// Starts the split from Additional Options. Switching to the finish page raises
        /// TabChanging for the Additional Options page, and DoEvents lets that validation and the
        /// TabChanged setup complete. If validation cancelled the switch, ActiveTab is still the
        /// old page and nothing runs.
        /// </summary>
        private void ProcessData() {
            // The finish page's TabIndex is 4, so the indicator shows step 5.
            this.stepsPainter.LineStep = this.tabPageFinish.TabIndex + 1;
            this.stepsPainter.PaintControl = this.tabPageFinish;
            this.tabControl.ActiveTab = this.tabPageFinish;
            System.Windows.Forms.Application.DoEvents();
            if(this.tabControl.ActiveTab != this.tabPageFinish) {
                return;
            }
            // A copy that is not both registered and activated, and that has no trial days left
            // (TrialDays 0 or below), returns here without running. The finish page stays shown.
            using(AdxThreadInfo info = new AdxThreadInfo(Consts.GetThreadInfoProperties())) {
                if((!info.RegisteredVersion || !info.ActivatedVersion) && info.TrialDays < 1) {
                    return;
                }
            }
            try {
                // Options are saved before Run, so they persist even when the run throws.
                this.Options.Save();
                // When Run returns true, the wizard returns to the Action page. The painter step
                // is the Action page's TabIndex plus 1. internalFinishClick then sees that
                // ActiveTab is no longer the finish page and keeps the form open.
                if(this.ActionProcess.Run()) {
                    this.stepsPainter.LineStep = this.tabPageAction.TabIndex + 1;
                    this.stepsPainter.PaintControl = this.tabPageAction;
                    this.tabControl.ActiveTab = this.tabPageAction;
                }
            } catch(EAdxExcelAddinWarning aw) {
                AddinManager.Logger.AddException("ProcessData", aw);
                Messages.ShowWarning(AddinImages.split_table_all_16_64, aw.Message, Localization.ui.WizardTitle);
                this.DialogResult = DialogResult.Cancel;
            } catch(Exception exc) {
                AddinManager.Logger.AddException("ProcessData", exc);
                this.DialogResult = DialogResult.Cancel;
                throw;
            }
        }
        /// <summary>
        /// Moves one page forward. On the last page it does nothing. Setting ActiveTab raises
        /// TabChanging, which may cancel the move. LineStep is read back from ActiveTabIndex after
        /// the assignment; for example, a move from index 1 to 2 gives step 3.
        /// </summary>
        private void GotoNextPage() {
            AdxControls.TabPage nextPage = null;
            int activeIndex = this.tabControl.ActiveTabIndex;
            if(activeIndex + 1 < this.tabControl.TabPages.Count) {
                nextPage = this.tabControl.TabPages[activeIndex + 1];
                this.tabControl.ActiveTab = nextPage;
                this.stepsPainter.LineStep = this.tabControl.ActiveTabIndex + 1;
                this.stepsPainter.PaintControl = nextPage;
            }
        }
        /// <summary>
        /// Moves one page back. TabChanging validates only forward moves, so going back always
        /// succeeds. The painter is set before the switch, and LineStep takes the current index,
        /// which is the previous page's 1-based number; from index 2 the target is index 1 and the
        /// step is 2.
        /// </summary>
        private void GotoPrevPage() {
            AdxControls.TabPage prevPage = null;
            int activeIndex = this.tabControl.ActiveTabIndex;
            if(activeIndex - 1 >= 0) {
                prevPage = this.tabControl.TabPages[activeIndex - 1];
                this.stepsPainter.LineStep = this.tabControl.ActiveTabIndex;
                this.stepsPainter.PaintControl = prevPage;
                this.tabControl.ActiveTab = prevPage;
            }
        }
        /// <summary>
        /// Resets every button to its default and then adjusts for the active page. Select Table
        /// hides Back. Additional Options swaps Next for Finish. The finish page shows only Stop.
        /// </summary>
        private void RefreshButtons() {
            this.buttonBack.Visible = true;
            this.buttonBack.Enabled = true;
            this.buttonNext.Visible = true;
            this.buttonNext.Enabled = true;
            this.buttonFinish.Visible = false;
            this.buttonCancel.Visible = true;
            this.buttonStop.Visible = false;
            if(this.tabControl.ActiveTab == this.tabPageSelectTable) {
                this.buttonNext.Enabled = true;
                this.buttonNext.Visible = true;
                this.buttonBack.Visible = false;
            }
            if(this.tabControl.ActiveTab == this.tabPageAdditionalOptions) {
                this.buttonNext.Enabled = false;
                this.buttonNext.Visible = false;
                this.buttonFinish.Enabled = true;
                this.buttonFinish.Visible = true;
            }
            else if(this.tabControl.ActiveTab == this.tabPageFinish) {
                this.buttonBack.Visible = false;
                this.buttonNext.Visible = false;
                this.buttonFinish.Visible = false;
                this.buttonCancel.Visible = false;
                this.buttonStop.Text = Localization.ui.btnStop;
                // Stop carries no DialogResult, so a click does not close the form by itself.
                // onButtonStop_Click interrupts the run and closes. Making Stop the CancelButton
                // sends Esc to the same path.
                this.buttonStop.DialogResult = DialogResult.None;
                this.buttonStop.Visible = true;
                this.CancelButton = this.buttonStop;
            }
        }
        /// <summary>
        /// Counts checked rows in the key column table. CheckKeyColumnsSelectedCount and the count
        /// label both rely on it.
        /// </summary>
        private int GetKeyColumns_CheckedCount() {
            int checkedCount = 0;
            foreach(TableNode node in this.table.Nodes) {
                if(node.Checked) {
                    checkedCount++;
                }
            }
            return checkedCount;
        }
        private void SetAllKeyColumnsCheckedState(bool AChecked) {
            if(AChecked) {
                this.table.CheckAllNodes();
            }
            else {
                this.table.UncheckAllNodes();
            }
            refreshItemsCountLabelsSSR();
        }
        /// <summary>
        /// Validates the key column choice and only then rebuilds SourceSSR's key list. A throw
        /// leaves the previous list in place. The cap depends on the Excel version and on
        /// Options.IgnoreExtraSpaces.
        /// </summary>
        private void CheckKeyColumnsSelectedCount() {
            int checkedCount = GetKeyColumns_CheckedCount();
            // With no column checked, this warning cancels the move to the Action page.
            if(checkedCount < 1) {
                throw new EAdxExcelAddinWarning(Localization.messages.msgWarningNoKeyColumnsSelect);
            }
            int maxKeyColumns, maxKeyColumnsIgnoreSpaces;
            if(adxExcelUtils.Application.appVersion >= ExcelVersion.Excel2007) {
                maxKeyColumns = Consts.DRE_MAX_KEYCOLUMNS_COUNT_XL2007;
                maxKeyColumnsIgnoreSpaces = Consts.DRE_MAX_KEYCOLUMNS_IGNORE_SPACES_COUNT_XL2007;
            }
            else {
                maxKeyColumns = Consts.DRE_MAX_KEYCOLUMNS_COUNT_XL2003;
                maxKeyColumnsIgnoreSpaces = Consts.DRE_MAX_KEYCOLUMNS_IGNORE_SPACES_COUNT_XL2003;
            }
            int allowedCount = this.Options.IgnoreExtraSpaces ? maxKeyColumnsIgnoreSpaces : maxKeyColumns;
            if(checkedCount > allowedCount) {
                // The format receives the checked count, the cap and the excess; 12 checked
                // against a cap of 10 gives 12, 10 and 2.
                string message = string.Format(Localization.messages.msgTooManykeyColumnsWarningFormat, checkedCount, allowedCount, checkedCount - allowedCount);
                if(this.Options.IgnoreExtraSpaces) {
                    // When extra spaces are ignored the lower cap applies. A second paragraph,
                    // separated by two <br> tags, names the cap that applies without that option.
                    message = message + "<br><br>" + string.Format(Localization.messages.msgTooManykeyColumnsIgnoreSpacesWarningFormat, maxKeyColumns);
                }
                // TabChanging catches this type separately and shows it with the
                // too-many-key-columns caption rather than the wizard title.
                throw new EDRETooManyKeyColumnsWarning(message);
            }
            // Each row's Tag holds its column item. The list is rebuilt in table order, and each
            // item's IsKeyColumn flag is set to match its checkbox, so the flags and the list
            // agree.
            this.ActionProcess.SourceSSR.RangeColumns.KeyColumns.Clear();
            foreach(TableNode node in this.table.Nodes) {
                xlColumnListItem column = (xlColumnListItem)node.Tag;
                if(node.Checked) {
                    column.IsKeyColumn = true;
                    this.ActionProcess.SourceSSR.RangeColumns.KeyColumns.Add(column);
                }
                else {
                    column.IsKeyColumn = false;
                }
            }
        }
        /// <summary>
        /// Entry point for the command. It runs the pre-checks, the license check and the modal
        /// wizard, then reports the outcome. Warnings thrown anywhere inside reach the catch at the
        /// end and are shown. Other exceptions propagate after the cleanup in the finally blocks.
        /// </summary>
        public static void Execute() {
            try {
                bool resVal = false;
                // Cleared on every launch. It is set again only after a completed
                // multiple-workbook run.
                AddinManager.GetInstance().stFolderPath = string.Empty;
                if(activeForm != null) {
                    return;
                }
                // Nothing opens unless the foreground window's class name is XLMAIN, so the
                // command is ignored while another window has focus.
                if(String.Compare(NativeMethods.GetClassName(NativeMethods.GetForegroundWindow()), "XLMAIN", StringComparison.InvariantCultureIgnoreCase) != 0) {
                    return;
                }
                object a = null;
                Microsoft.Office.Interop.Excel.Window activeWindow = null;
                Microsoft.Office.Interop.Excel.Sheets sheets = null;
                Microsoft.Office.Interop.Excel.Workbook aWorkbook = null;
                // Pre-checks on the active sheet. A chart or other non-worksheet returns silently.
                // A final or protected sheet, more than one selected sheet, or a shared workbook
                // each throws a warning. The finally block releases each COM reference taken here,
                // whichever way the block exits.
                try {
                    a = adxExcelUtils.Application.ActiveSheet;
                    if(!adxWorksheetUtils.IsWorksheet(a))
                        return;
                    if(adxWorksheetUtils.IsFinal(a as Microsoft.Office.Interop.Excel.Worksheet))
                        throw new EAdxExcelAddinWarning(AddinExpress.AddIns.Templates.Localization.messages.MarkedAsFinal);
                    if(adxWorksheetUtils.IsProtected(a as Microsoft.Office.Interop.Excel.Worksheet))
                        throw new EAdxExcelAddinWarning(AddinExpress.AddIns.Templates.Localization.messages.ProtectedSheet);
                    activeWindow = adxExcelUtils.Application.ActiveWindow;
                    sheets = activeWindow.SelectedSheets;
                    if(activeWindow != null) {
                        if(sheets.Count > 1)
                            throw new EAdxExcelAddinWarning(Localization.messages.msgWarningMultipleSheetsSelected1);
                    }
                    aWorkbook = adxExcelUtils.Application.ActiveWorkbook;
                    if(adxWorkbookUtils.IsShared(aWorkbook))
                        throw new EAdxExcelAddinWarning(AddinExpress.AddIns.Templates.Localization.messages.WarningCantProcessSharedWorkbookFormat1);
                } finally {
                    if(a != null)
                        adxUtils.ReleaseComObject(a);
                    a = null;
                    if(activeWindow != null) adxUtils.ReleaseComObject(activeWindow);
                    activeWindow = null;
                    if(sheets != null) adxUtils.ReleaseComObject(sheets);
                    sheets = null;
                    if(aWorkbook != null) adxUtils.ReleaseComObject(aWorkbook);
                    aWorkbook = null;
                }

                // Also checks the sheet's ProtectContents and requires a selection that has a
                // CurrentRegion.
                swwWizard.CheckInputData();
                var tLicInfo = new AdxThreadInfoCheck(AddinManager.IsCollection);
                using(AdxThreadInfo info = new AdxThreadInfo(Consts.GetThreadInfoProperties())) {
                    // When the license check fails, no form is built and Execute returns.
                    if(tLicInfo.Execute(info)) {
                        activeForm = new swwWizard(info);
                        // Route the wizard's range-dialog and selection requests to AddinManager.
                        activeForm.SelectionManager.ShowRangeDialog += () => AddinManager.GetInstance().ShowInputBox();
                        activeForm.SelectionManager.ShowSelection += (address, cancel) => AddinManager.GetInstance().SelectRange(address, cancel);
                    }
                    else {
                        activeForm = null;
                        return;
                    }
                }
                try {
                    // OK comes from internalFinishClick after a completed or stopped run. A true
                    // CancelProcessing marks the stopped case: the range is restored and a stop
                    // notice replaces the result message.
                    resVal = activeForm.ShowDialog(null, true) == DialogResult.OK;
                    if(resVal) {
                        if(activeForm.ActionProcess.CancelProcessing()) {
                            activeForm.ActionProcess.RestoreRange();
                            Messages.ShowInformation(AddinImages.split_table_all_16_64, AddinExpress.AddIns.Templates.Localization.messages.WarningAddInStopped, Localization.ui.WizardTitle);
                        }
                        else {
                            if(activeForm.ActionProcess.SourceSSR.SplitTo == ResultMode.MultipleWorkbooks) {
                                // Published for the caller only in multiple-workbook mode.
                                AddinManager.GetInstance().stFolderPath = activeForm.ActionProcess.SourceSSR.FolderToSave;
                            }
                            string finalMessage = activeForm.ActionProcess.GetFinalMessage();
                            // When at least one workbook was created and Excel is newer than 2010,
                            // the message is stored in stResultMessage and announced with the
                            // uiUserMsg message instead of a box. Otherwise the box is shown at
                            // once, followed by the license-only dialog.
                            if(activeForm.ActionProcess.ActionResult.WorkBookCount > 0 && adxExcelUtils.Application.appVersion > XL.ExcelVersion.Excel2010) {
                                AddinManager.GetInstance().stResultMessage = finalMessage;
                                AddinManager.GetInstance().Module.SendMessage((int)AddinManager.GetInstance().uiUserMsg, IntPtr.Zero, IntPtr.Zero);
                            }
                            else {
                                AddinManager.GetInstance().stResultMessage = string.Empty;
                                Messages.ShowInformation(AddinImages.split_table_all_16_64, finalMessage, Localization.ui.WizardTitle);
                                tLicInfo.Execute(Consts.GetThreadInfoProperties(), AdxThreadInfoCheck.DialogueMode.OnlyLicense, DisplayModeParameters.Instance);
                            }
                            // Current-workbook mode restores the source range. New-workbook mode
                            // stores the new name and posts the activation message, provided a
                            // name was produced.
                            if(activeForm.ActionProcess.SourceSSR.SplitTo == ResultMode.CurrentWorkbook)
                                activeForm.ActionProcess.RestoreRange();
                            else if(activeForm.ActionProcess.SourceSSR.SplitTo == ResultMode.NewWorkbook && !string.IsNullOrEmpty(activeForm.ActionProcess.ActionResult.NewWorkbookName)) {
                                AddinManager.GetInstance().workbookNameToActivate = activeForm.ActionProcess.ActionResult.NewWorkbookName;
                                AddinManager.GetInstance().Module.SendMessage((int)AddinManager.GetInstance().uiUserMsgActivateWorkbook, IntPtr.Zero, IntPtr.Zero);
                            }
                            AddinManager.ShowMarketingNoticeIfNeeded();
                            using(AdxThreadInfo info = new AdxThreadInfo(Consts.GetThreadInfoProperties())) {
                                if(!info.RegisteredVersion || !info.ActivatedVersion) {
                                    // Shown only for copies that are not both registered and
                                    // activated, and only if duplicates were found. With TrialDays
                                    // 8, 15 - 8 = 7 > 5 and the form shows; with TrialDays 12, 3
                                    // fails the test.
                                    if(15 - info.TrialDays > 5 && activeForm.ActionProcess.ActionResult.DuplicateRowsCount > 0) {
                                        info.ShowTrialForm();
                                    }
                                }
                            }
                        }
                    }
                    // Counted as completed only when the dialog returned OK, including a stopped
                    // run.
                    global::AddIns.Templates.Statistic.Statistic.Increase(global::AddIns.Templates.Statistic.Addin.xlSplitTable, resVal ? global::AddIns.Templates.Statistic.IncreaseType.Completed : global::AddIns.Templates.Statistic.IncreaseType.Uncompleted);
                } finally {
                    // Runs whether the dialog succeeded or threw. It disposes the static
                    // ActionProcess instance and the form, and clearing activeForm lets the next
                    // Execute open a wizard.
                    if(ActionProcess.Instance != null) {
                        ActionProcess.Instance.Dispose();
                    }
                    ActionProcess.Instance = null;
                    if(activeForm != null) {
                        activeForm.Dispose();
                        activeForm = null;
                    }
                    object obj = null;
                    // Resets the sheet's find options and turns screen updating and interaction
                    // back on, in case a run left them off.
                    try {
                        obj = adxExcelUtils.Application.ActiveSheet;
                        adxWorksheetUtils.ResetFindOptions(obj as Microsoft.Office.Interop.Excel.Worksheet);
                        adxExcelUtils.Application.ScreenUpdating = true;
                        if(!adxExcelUtils.Application.Interactive) {
                            adxExcelUtils.Application.Interactive = true;
                        }
                    } finally {
                        if(obj != null) {
                            adxUtils.ReleaseComObject(obj);
                        }
                        obj = null;
                    }
                }
            } catch(EAdxExcelAddinWarning aw) {
                AddinManager.Logger.AddException("Execute", aw);
                Messages.ShowWarning(AddinImages.split_table_all_16_64, aw.Message, Localization.ui.WizardTitle);
            }
        }
        /// <summary>
        /// The cast is safe to dereference here because Execute has already returned for
        /// non-worksheets. The message chosen for protected contents depends on whether Excel is
        /// 2007 or later.
        /// </summary>
        static void CheckInputData() {
            Microsoft.Office.Interop.Excel.Range selection = null;
            Microsoft.Office.Interop.Excel.Range sheetDataRange = null;
            Microsoft.Office.Interop.Excel.Worksheet activeSheet = null;
            try {
                activeSheet = adxExcelUtils.Application.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                if(activeSheet.ProtectContents) {
                    throw new EAdxExcelAddinWarning(adxExcelUtils.Application.appVersion >= ExcelVersion.Excel2007 ? AddinExpress.AddIns.Templates.Localization.messages.ProtectedSheet : AddinExpress.AddIns.Templates.Localization.messages.ProtectedSheetExcel2000);
                }
                // Any failure reading Selection or its CurrentRegion, such as a non-range
                // selection that makes the cast return null, is logged and replaced with the
                // wrong-selection warning.
                try {
                    selection = adxExcelUtils.Application.Selection as Microsoft.Office.Interop.Excel.Range;
                    sheetDataRange = selection.CurrentRegion;
                } catch(Exception ex) {
                    AddinManager.Logger.AddException("CheckInputData", ex);
                    throw new EAdxExcelAddinWarning(Localization.messages.msgErrorWrongSelection);
                }
            } finally {
                adxUtils.ReleaseComObject(activeSheet);
                adxUtils.ReleaseComObject(selection);
                adxUtils.ReleaseComObject(sheetDataRange);
            }
        }
        ////////////////////////////////////////////////////
        //				Button events					//
        ////////////////////////////////////////////////////
        #region Events to Handle
        private void internalNextClick(object sender, EventArgs e) {
            this.GotoNextPage();
        }
        /// <summary>
        /// Calls the Next chain. A null chain, as on forms built without thread info, makes the
        /// click do nothing.
        /// </summary>
        private void onButtonNext_Click(object sender, EventArgs e) {
            if(this.btnNextClickHandler != null) {
                this.btnNextClickHandler(sender, e);
            }
        }
        private void internalBackClick(object sender, EventArgs e) {
            this.GotoPrevPage();
        }
        private void onButtonBack_Click(object sender, EventArgs e) {
            if(this.btnBackClickHandler != null) {
                this.btnBackClickHandler(sender, e);
            }
        }
        /// <summary>
        /// Setting Cancel makes on_FormClosed restore the source range after the interrupted run.
        /// </summary>
        private void onButtonStop_Click(object sender, EventArgs e) {
            this.ActionProcess.InterruptSearch();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Close runs right after ProcessData, unless the wizard has left the finish page. A run
        /// that finished, or that was stopped, closes with OK; a warning or a skipped run closes
        /// with Cancel.
        /// </summary>
        private void internalFinishClick(object sender, EventArgs e) {
            this.ProcessData();
            if(this.tabControl.ActiveTab == this.tabPageFinish) {
                // Keeps an OK already set by AfterFinish. A stopped run also closes with OK so
                // that Execute can report the stop.
                this.DialogResult = this.DialogResult == DialogResult.OK || this.ActionProcess.CancelProcessing() ? DialogResult.OK : DialogResult.Cancel;
                this.Close();
            }
        }
        private void onButtonFinish_Click(object sender, EventArgs e) {
            if(this.btnFinishClickHandler != null) {
                this.btnFinishClickHandler(sender, e);
            }
        }
        private string GetFormattedCombinedColumnsList() {
            // Indent for the dotted line that replaces the ninth entry.
            const string cWrapSpaces = "     ";
            var aList = this.ActionProcess.SourceSSR.RangeColumns.KeyColumns;
            var formattedList = new System.Collections.Generic.List<string>();
            var strBuilder = new StringBuilder();
            for(int i = 0; i < aList.Count; i++) {
                if(i > MAX_SHOWED_KEY_COLUMNS_COUNT - 1) {
                    break;
                }
                formattedList.Add(String.Format(" {0}. {1}", (i + 1), aList[i].ColumnName));
            }
            if(aList.Count > MAX_SHOWED_KEY_COLUMNS_COUNT) {
                formattedList[formattedList.Count - 2] = cWrapSpaces + "·····";
                formattedList[formattedList.Count - 1] = String.Format(Localization.ui.msgTotalKeyColumnsInfoLineFormat, aList.Count);
            }
            foreach(var line in formattedList) {
                strBuilder.AppendLine(line);
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Prepares the page that has just become active, then refreshes the buttons and the focus.
        /// It also runs from InitializeUserObjects before the form is shown.
        /// </summary>
        private void onTabControl_TabChanged(object sender, EventArgs e) {
            AdxControls.TabPage activeTabPage = this.tabControl.ActiveTab;
            if(activeTabPage == this.tabPageSelectTable) {
                // While this page is active, selection tracking lets Excel selections feed the
                // range box through SetRangeText.
                this.SelectionManager.Enabled = true;
                activeTabPage.SelectNextControl(null, true, true, false, true);
                // An empty box is prefilled from the current selection, expanded by
                // AutoExpandRange_ColumnAssistant. The address is written without events and
                // selected in Excel. A final or protected sheet throws from here because this
                // handler does not catch.
                if(string.IsNullOrEmpty(this.textBoxRange.Text)) {
                    object activeSheet = null;
                    Microsoft.Office.Interop.Excel.Range selection = null;
                    Microsoft.Office.Interop.Excel.Range r = null;
                    try {
                        activeSheet = adxExcelUtils.Application.ActiveSheet;
                        if(adxWorksheetUtils.IsFinal(activeSheet as Microsoft.Office.Interop.Excel.Worksheet))
                            throw new EAdxExcelAddinWarning(AddinExpress.AddIns.Templates.Localization.messages.MarkedAsFinal);
                        if((activeSheet as Microsoft.Office.Interop.Excel.Worksheet).ProtectContents)
                        {
                            throw new EAdxExcelAddinWarning(adxExcelUtils.Application.appVersion >= ExcelVersion.Excel2007 ? AddinExpress.AddIns.Templates.Localization.messages.ProtectedSheet : AddinExpress.AddIns.Templates.Localization.messages.ProtectedSheetExcel2000);
                        }
                        selection = (adxExcelUtils.Application.Selection as Microsoft.Office.Interop.Excel.Range);
                        r = adxRangeUtils.AutoExpandRange_ColumnAssistant(selection);
                        this.textBoxRange.SetValidRangeAddressTextWithoutEvents(adxRangeUtils.GetLocalAddress(r));
                        r.Select();
                    } finally {
                        if(activeSheet != null) adxUtils.ReleaseComObject(activeSheet);
                        activeSheet = null;
                        if(r != null) adxUtils.ReleaseComObject(r);
                        r = null;
                        if(selection != null) adxUtils.ReleaseComObject(selection);
                        selection = null;
                    }
                }
                else if(this.ActionProcess.SourceSSR.BaseRange != null) {
                    adxRangeUtils.RangeSelect(this.ActionProcess.SourceSSR.BaseRange);
                }
            }
            else if(activeTabPage == this.tabPageKeyColumns) {
                Microsoft.Office.Interop.Excel.Range tempRange = null;
                try {
                    this.SelectionManager.Enabled = false;
                    // Only the visible cells of the data range are selected. The header checkbox
                    // is disabled when they belong to a list object.
                    tempRange = this.ActionProcess.SourceSSR.DataRange.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeVisible, Microsoft.Office.Interop.Excel.XlSpecialCellsValue.xlLogical);
                    adxRangeUtils.RangeSelect(tempRange);
                    this.checkBoxDataRangeHasHeader.Enabled = !adxRangeUtils.HasListObject(tempRange);
                } finally {
                    if(tempRange != null) adxUtils.ReleaseComObject(tempRange); tempRange = null;
                }
                // RangeChanged is set by TabChanging when the address changes and is consumed here
                // once. The checkbox mirrors HasHeaderRow and is disabled only when there is no
                // header and at most one original row. This overrides the list-object setting made
                // above.
                if(this.ActionProcess.SourceSSR.RangeChanged) {
                    this.ActionProcess.SourceSSR.RangeChanged = false;
                    this.checkBoxDataRangeHasHeader.Checked = this.ActionProcess.SourceSSR.HasHeaderRow;
                    if(this.ActionProcess.SourceSSR.HasHeaderRow == false) {
                        if(this.ActionProcess.SourceSSR.DataRangeOriginalRowsCount <= 1) {
                            this.checkBoxDataRangeHasHeader.Enabled = false;
                        }
                        else {
                            this.checkBoxDataRangeHasHeader.Enabled = true;
                        }
                    }
                    else {
                        this.checkBoxDataRangeHasHeader.Enabled = true;
                    }
                    refreshItemsCountLabelsSSR();
                }
                // Focus the first row when nothing is focused, so the keyboard works immediately.
                if(this.table.FocusedNode == null && this.table.Nodes.Count > 0) {
                    this.table.FocusedNode = this.table.FirstNode;
                }
                this.table.Select();
            }
            else if(activeTabPage == this.tabPageAction) {
                this.SelectionManager.Enabled = false;
                // Defaults are computed once and kept across visits. For an active workbook
                // C:\Data\Book.xlsx, the folder is C:\Data\ and the file becomes C:\Data\ plus the
                // default name plus .xlsx.
                if(this.strFolderNameToSave == string.Empty) {
                    this.strFolderNameToSave = this.getCurrentWorkbookFolderName();
                }
                if(this.strFullFileNameToSave == string.Empty) {
                    this.strFullFileNameToSave = this.getCurrentWorkbookFolderName() + Localization.ui.DefaultFileName + this.GetCurrentWorkbookFileType();
                }
            }
            else if(activeTabPage == this.tabPageAdditionalOptions) {
                // Selection tracking follows the header box, so Excel selections feed it only
                // while Copy header is checked.
                this.SelectionManager.Enabled = this.textBoxActionHeader.Enabled;
                this.checkBoxCopyFormats.Checked = this.Options.CopyFormats;
                this.buttonFinish.Select();
            }
            else if(activeTabPage == this.tabPageFinish) {
                this.SelectionManager.Enabled = false;
                // Fills the range and key column summary from the state validated on the previous
                // pages.
                this.FillProcessingPageInfo();
            }

            // Buttons are refreshed after every page change.
            this.RefreshButtons();
            // The range box takes the focus on Select Table and the header box on Additional
            // Options.
            if(this.tabControl.ActiveTab == this.tabPageSelectTable) {
                this.ActiveControl = this.textBoxRange;
            }
            else if(this.tabControl.ActiveTab == this.tabPageAdditionalOptions) {
                this.ActiveControl = this.textBoxActionHeader;
            }
            else {
                this.ActiveControl = null;
            }
        }

        /// <summary>
        /// Replaces the {0} placeholder in the label's current text with the data range address,
        /// formatted in Excel's current reference style.
        /// </summary>
        private void FillProcessingPageInfo() {
            this.labelSingleRangeAction.Text = String.Format(this.labelSingleRangeAction.Text, adxRangeUtils.AddressLocal(this.ActionProcess.SourceSSR.DataRange, true, true, adxExcelUtils.Application.ReferenceStyle));
            this.labelSingleRangeKeyColumns.Text = this.GetFormattedCombinedColumnsList();
        }

        /// <summary>
        /// Validates only forward moves (NewIndex &gt; OldIndex) and copies the page being left
        /// into SourceSSR. Backward moves pass unchecked. setActiveOnError names the control that
        /// receives focus if validation throws.
        /// </summary>
        private void onTabControl_TabChanging(object sender, TabChangingEventArgs e) {
            if(e.NewIndex > e.OldIndex)
            {
                System.Windows.Forms.Control setActiveOnError = null;
                try
                {
                    if(this.tabControl.TabPages[e.OldIndex] == this.tabPageSelectTable)
                    {
                        // The remembered sheet is reactivated first, so the local address in the
                        // box resolves against that sheet.
                        if(this.ActionProcess.SourceSSR.RangeSheet != null) adxWorksheetUtils.Activate(this.ActionProcess.SourceSSR.RangeSheet);
                        // Only a change in the text marks RangeChanged, so returning without edits
                        // keeps the current base range and key column state.
                        if(!StrUtils.Equals(this.ActionProcess.SourceSSR.RangeAddress, this.textBoxRange.Text))
                        {
                            this.ActionProcess.SourceSSR.RangeAddress = this.textBoxRange.Text;
                            this.ActionProcess.SourceSSR.RangeChanged = true;
                        }
                        setActiveOnError = this.textBoxRange;
                        Microsoft.Office.Interop.Excel.Range tempSourceRange = null;
                        try
                        {
                            tempSourceRange = adxRangeUtils.RangeByAddressLocal(this.ActionProcess.SourceSSR.RangeAddress);
                            // The range is validated on every forward move. SetBaseRange and the
                            // Excel selection run only when the address changed.
                            this.ActionProcess.ValidateSourceRange(tempSourceRange);
                            if(this.ActionProcess.SourceSSR.RangeChanged)
                            {
                                this.ActionProcess.SourceSSR.SetBaseRange(tempSourceRange);
                                this.ActionProcess.SourceSSR.BaseRange.Select();
                            }
                        }
                        finally
                        {
                            if(tempSourceRange != null) adxUtils.ReleaseComObject(tempSourceRange);
                            tempSourceRange = null;
                        }
                        // Cleared so the checks below do not move focus when they fail.
                        setActiveOnError = null;
                        // This warning applies only to Excel 2003 builds below the set constant,
                        // and only when the range holds a query table.
                        if(adxRangeUtils.HasQueryTable(this.ActionProcess.SourceSSR.BaseRange)
                            && adxExcelUtils.Application.appVersion == XL.ExcelVersion.Excel2003 
                            && adxExcelUtils.Application.Build < Consts.QUERYTABLE_WARNING_EXCEL2003_AFTER_SP2_HOTFIX_BUILD)
                            throw new EAdxExcelAddinWarning(Localization.messages.msgWarningQueryTableInRange);
                        if(adxRangeUtils.IsEmptyValuesRange(this.ActionProcess.SourceSSR.BaseRange))
                            throw new EAdxExcelAddinWarning(AddinExpress.AddIns.Templates.Localization.messages.HasNoData);
                        // A base range of one row or fewer, such as A1:D1, is rejected, and so is
                        // one made of several areas.
                        if(adxRangeUtils.RowsCount(this.ActionProcess.SourceSSR.BaseRange) <= 1 
                            || this.ActionProcess.SourceSSR.BaseRange.Areas.Count > 1)
                            throw new EAdxExcelAddinWarning(AddinExpress.AddIns.Templates.Localization.messages.WarningRangeIsNotValid);
                    }
                    else if(this.tabControl.TabPages[e.OldIndex] == this.tabPageKeyColumns)
                    {
                        setActiveOnError = null;
                        // Revalidates the data range, then checks the key column count with the
                        // table as the focus target.
                        this.ActionProcess.ValidateSourceRange(this.ActionProcess.SourceSSR.DataRange);
                        setActiveOnError = this.table;
                        CheckKeyColumnsSelectedCount();
                    }
                    else if(this.tabControl.TabPages[e.OldIndex] == this.tabPageAction)
                    {
                        if(this.radioCurrentWB.Checked) {
                            this.ActionProcess.SourceSSR.SplitTo = ResultMode.CurrentWorkbook;
                        } else if(this.radioNewWB.Checked) {
                            // New-workbook mode picks a name that does not clash with an open
                            // workbook. With C:\Out\Result.xlsx in the box and Result already
                            // open, selectWorkbookName returns Result1.xlsx, and the folder part
                            // C:\Out\ (up to and including the last backslash) is put back in
                            // front.
                            List<string> aWorkbookName = new List<string>();
                            aWorkbookName.Clear();
                            aWorkbookName = refreshWBNames(ExcelApp);
                            string origWbName = getWorkbookNameFromFullName(this.textBoxSaveTo.Text);
                            string newFolderName = this.textBoxSaveTo.Text.Substring(0, this.textBoxSaveTo.Text.LastIndexOf("\\") + 1);
                            origWbName = selectWorkbookName(origWbName, newFolderName, aWorkbookName);
                            origWbName = newFolderName + origWbName;
                            Microsoft.Office.Interop.Excel.Workbook activeWorkbook = adxExcelUtils.Application.ActiveWorkbook;
                            if(activeWorkbook != null) {
                                try {
                                    Microsoft.Office.Interop.Excel.XlFileFormat fileFormat = activeWorkbook.FileFormat;
                                    string saveFullFileName = string.Empty;
                                    // When the target file already exists, OK deletes it now. A
                                    // failed delete shows msgNotSaveChanges and cancels the move.
                                    // Choosing Cancel in the prompt keeps the user on the page.
                                    if(isExistFullFileName(fileFormat, origWbName, out saveFullFileName)) {
                                        if(Messages.ShowInformation(swwWizard.ActiveWizard, AddinImages.split_table_all_16_64, string.Format(Localization.messages.msgReplaceFileExistsFormat, saveFullFileName),
                                            Localization.ui.WizardTitle, MessageBoxButtons.OKCancel) == DialogResult.OK) {
                                            this.textBoxSaveTo.Text = origWbName;
                                            this.ActionProcess.SourceSSR.FolderToSave = origWbName;
                                            try {
                                                System.IO.File.Delete(origWbName);
                                            }
                                            catch(Exception exc) {
                                                AddinManager.Logger.AddException("onTabControl_TabChanging", exc);
                                                Messages.ShowInformation(AddinImages.split_table_all_16_64, Localization.messages.msgNotSaveChanges, Localization.ui.WizardTitle);
                                                e.Cancel = true;
                                            }
                                        }
                                        else {
                                            e.Cancel = true;
                                        }
                                    }
                                    else {
                                        this.ActionProcess.SourceSSR.FolderToSave = origWbName;
                                    }
                                } finally {
                                    if(activeWorkbook != null) adxUtils.ReleaseComObject(activeWorkbook);
                                    activeWorkbook = null;
                                }
                            }
                            this.ActionProcess.SourceSSR.SplitTo = ResultMode.NewWorkbook;
                        }
                        else if(this.radioMultipleWB.Checked) {
                            this.ActionProcess.SourceSSR.SplitTo = ResultMode.MultipleWorkbooks;
                        }
                        else {
                            // Reached only if no destination radio is checked. The general catch
                            // below cancels the move and rethrows.
                            throw new Exception("Unknown ResultMode");
                        }
                        if(this.radioMultipleWB.Checked) {
                            // An empty box or a lone backslash, which getPath produces from empty
                            // text, cancels the move and refocuses the box.
                            if(string.IsNullOrEmpty(this.textBoxSaveTo.Text) || this.textBoxSaveTo.Text == "\\") {
                                Messages.ShowInformation(AddinImages.split_table_all_16_64, Localization.messages.FolderPathError, Localization.ui.WizardTitle);
                                e.Cancel = true;
                                this.textBoxSaveTo.Focus();
                            }
                            this.ActionProcess.SourceSSR.FolderToSave = this.textBoxSaveTo.Text;
                        }
                    }
                    else if(this.tabControl.TabPages[e.OldIndex] == this.tabPageAdditionalOptions)
                    {
                        if(this.ActionProcess.SourceSSR.RangeSheet != null) adxWorksheetUtils.Activate(this.ActionProcess.SourceSSR.RangeSheet);
                        // Additional Options
                        this.ActionProcess.SourceSSR.HeaderCopy = this.checkBoxActionCopyHeader.Checked;
                        if(this.checkBoxActionCopyHeader.Checked)
                        {
                            if(!StrUtils.Equals(this.ActionProcess.SourceSSR.HeaderRangeAddress, this.textBoxActionHeader.Text))
                            {
                                this.ActionProcess.SourceSSR.HeaderRangeAddress = this.textBoxActionHeader.Text;
                                this.ActionProcess.SourceSSR.HeaderRangeChanged = true;
                            }
                            setActiveOnError = this.textBoxActionHeader;
                            Microsoft.Office.Interop.Excel.Range tempHeaderRange = null;
                            try
                            {
                                tempHeaderRange = adxRangeUtils.RangeByAddressLocal(this.ActionProcess.SourceSSR.HeaderRangeAddress);
                                this.ActionProcess.ValidateSourceRange(tempHeaderRange);
                                if(this.ActionProcess.SourceSSR.HeaderRangeChanged)
                                {
                                    this.ActionProcess.SourceSSR.BaseRange.Select();
                                }
                            }
                            finally
                            {
                                if(tempHeaderRange != null) adxUtils.ReleaseComObject(tempHeaderRange);
                                tempHeaderRange = null;
                            }
                        }
                        // Prefix and suffix texts are stored only while their checkboxes are
                        // ticked, so an unticked box leaves the previous text in SourceSSR.
                        this.ActionProcess.SourceSSR.NameNewWorksheet = radioKeyValues.Checked ? WorksheetNames.FromKeyFields : WorksheetNames.FromNumber;
                        this.ActionProcess.SourceSSR.AddBeginName = this.checkBoxActionBegin.Checked;
                        if(this.checkBoxActionBegin.Checked)
                        {
                            this.ActionProcess.SourceSSR.StringBeginName = this.textBoxActionBegin.Text;
                        }
                        this.ActionProcess.SourceSSR.AddEndName = this.checkBoxActionEnd.Checked;
                        if(this.checkBoxActionEnd.Checked)
                        {
                            this.ActionProcess.SourceSSR.StringEndName = this.textBoxActionEnd.Text;
                        }
                    }
                }
                catch(EAdxExcelAddinException exc)
                {
                    // Every add-in exception cancels the move and first moves focus to the
                    // recorded control. For the table, the first row is focused when none is.
                    AddinManager.Logger.AddException("onTabControl_TabChanging", exc);
                    if(setActiveOnError != null)
                    {
                        this.ActiveControl = setActiveOnError;
                        if(setActiveOnError is AdxControls.Button) (setActiveOnError as AdxControls.Button).Select();
                        else if(setActiveOnError is AdxControls.Table) 
                        {
                            var treeList = setActiveOnError as AdxControls.Table;
                            if(treeList.FocusedNode == null) treeList.FirstNode.Focused = true;
                        }
                    }
                    e.Cancel = true;
                    // Abort exceptions cancel silently. Warnings are shown, and the
                    // too-many-key-columns type uses its own caption. Utility exceptions with
                    // ErrorCode 3 show the select-valid-range warning. Anything else rethrows.
                    if(!(exc is EAdxExcelAddinAbortException))
                    {
                        if(exc is EAdxExcelAddinWarning)
                        {
                            if(exc is xlSplitTableWizard.Classes.EDRETooManyKeyColumnsWarning)
                            {
                                Messages.ShowWarning(new AddinExpress.NativeMethods.WindowWrapper(this.Handle), AddinImages.split_table_all_16_64, exc.Message, Localization.messages.msgTooManykeyColumnsCaption);
                            }
                            else
                            {
                                Messages.ShowWarning(new AddinExpress.NativeMethods.WindowWrapper(this.Handle), AddinImages.split_table_all_16_64, exc.Message, Localization.ui.WizardTitle);
                            }
                        }
                        else if(exc is EAdxExcelUtilsException && (exc as EAdxExcelUtilsException).ErrorCode == 3)
                        {
                            Messages.ShowWarning(AddinImages.split_table_all_16_64, AddinExpress.AddIns.Templates.Localization.messages.WarningSelectValidRange, Localization.ui.WizardTitle);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                catch(Exception exc)
                {
                    // Non-add-in exceptions still cancel the move before they propagate.
                    AddinManager.Logger.AddException("onTabControl_TabChanging", exc);
                    e.Cancel = true;
                    throw;
                }
            }
        }

        /// <summary>
        /// Lists open workbook names with everything from the last dot removed: Book1.xlsx becomes
        /// Book1, and a name without a dot is kept whole. The COM collection is 1-based, and each
        /// workbook reference is released inside the loop.
        /// </summary>
        private List<string> refreshWBNames(Microsoft.Office.Interop.Excel._Application ExcelApp) {
            List<string> aWorkbooks = new List<string>();
            Microsoft.Office.Interop.Excel.Workbooks allWorkbooks = null;
            try {
                allWorkbooks = ExcelApp.Workbooks;
                for(int i = 1; i <= allWorkbooks.Count; i++) {
                    Microsoft.Office.Interop.Excel.Workbook workbook = null;
                    try {
                        workbook = allWorkbooks[i];
                        string fullName = workbook.Name;
                        int pos = fullName.LastIndexOf(".");
                        if(pos >= 0) {
                            aWorkbooks.Add(fullName.Substring(0, pos));
                        }
                        else {
                            aWorkbooks.Add(fullName);
                        }
                    } finally {
                        if(workbook != null) {
                            adxUtils.ReleaseComObject(workbook);
                        }
                        workbook = null;
                    }
                }
            } finally {
                if(allWorkbooks != null) adxUtils.ReleaseComObject(allWorkbooks);
                allWorkbooks = null;
            }
            return aWorkbooks;
        }

        /// <summary>
        /// Returns the text after the last backslash. Without a backslash, LastIndexOf gives -1 and
        /// the whole string is returned.
        /// </summary>
        private string getWorkbookNameFromFullName(string fullPathName) {
            int pos = fullPathName.LastIndexOf("\\");
            return fullPathName.Substring(pos + 1);
        }

        /// <summary>
        /// Splits off the extension at the last dot, sanitizes the base name and appends a counter
        /// from 1 until it matches no open workbook. With Report.xlsx and open names Report and
        /// Report1, the tries are Report, Report1 and Report2, and the result is Report2.xlsx.
        /// </summary>
        private string selectWorkbookName(string newWorkbookName, string folderPathName, List<string> workbookNames) {
            bool isFoundFreeName = false;
            int i = 1;
            string fileNameWithoutExt = string.Empty;
            string extension = string.Empty;
            int pos = newWorkbookName.LastIndexOf(".");
            if(pos >= 0) {
                fileNameWithoutExt = newWorkbookName.Substring(0, pos);
                extension = newWorkbookName.Substring(pos);
            }
            else {
                fileNameWithoutExt = newWorkbookName;
            }
            // The base name goes through delCharsFileName before the loop, so the names compared
            // against open workbooks are the sanitized ones, not what the user typed.
            fileNameWithoutExt = delCharsFileName(fileNameWithoutExt);
            string baseFileNameWithoutExt = fileNameWithoutExt;
            while(!isFoundFreeName) {
                if(workbookNames.Contains(fileNameWithoutExt)) {
                    string digit = i.ToString();
                    i++;
                    // Once folder length plus original name length plus counter length exceeds 213
                    // (260 - 47), the base is cut to 213 minus the folder and counter lengths
                    // before the counter is added.
                    if(folderPathName.Length + newWorkbookName.Length + digit.Length > 260 - 47) {
                        // baseFileNameWithoutExt is used rather than the previous candidate, so
                        // each try appends a single counter to the original base instead of
                        // stacking "11", "112" and so on.
                        fileNameWithoutExt = baseFileNameWithoutExt.Substring(0, 260 - 47 - (folderPathName.Length + digit.Length)) + digit;
                    }
                    else {
                        fileNameWithoutExt = baseFileNameWithoutExt + digit;
                    }
                }
                else {
                    isFoundFreeName = true;
                }
            }
            return fileNameWithoutExt + extension;
        }

        /// <summary>
        /// Replaces each character listed in forbiddenWorkBookSymbols with a space. If only
        /// whitespace remains, the localized default file name is used instead.
        /// </summary>
        private string delCharsFileName(string s) {
            for(int i = 0; i < Consts.forbiddenWorkBookSymbols.Length; i++) {
                s = s.Replace(Consts.forbiddenWorkBookSymbols[i], ' ');
            }
            if(s.Trim().Length == 0) {
                s = Localization.ui.DefaultFileName;
            }
            return s;
        }

        /// <summary>
        /// Reports whether the file that a save would produce already exists, and outputs the path
        /// it tested. A missing folder falls back to Excel's DefaultFilePath. A name without an
        /// extension takes one from the workbook's format; for example, C:\Out\Result in
        /// xlOpenXMLWorkbook format is tested as C:\Out\Result.xlsx.
        /// </summary>
        private bool isExistFullFileName(Microsoft.Office.Interop.Excel.XlFileFormat fileFormat, string fullWorkbookName, out string saveFullPath) {
            Microsoft.Office.Interop.Excel._Application selectedExcel = adxExcelUtils.Application.excelApp;
            if(selectedExcel != null) {
                string saveFilePath = System.IO.Path.GetDirectoryName(fullWorkbookName);
                if(!System.IO.Directory.Exists(saveFilePath)) {
                    saveFilePath = selectedExcel.DefaultFilePath;
                }
                string saveFileName = System.IO.Path.GetFileName(fullWorkbookName);
                if(!System.IO.Path.HasExtension(saveFileName)) {
                    string extFile = string.Empty;
                    // Formats not listed map to xls. The position of the default label inside the
                    // switch does not affect matching.
                    switch(fileFormat) {
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlCurrentPlatformText:
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlUnicodeText:
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMac:
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMSDOS:
                            extFile = "txt";
                            break;
                        default:
                            extFile = "xls";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV:
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMac:
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMSDOS:
                            extFile = "csv";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlDIF:
                            extFile = "dif";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel12:
                            extFile = "xlsb";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlHtml:
                            extFile = "html";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextPrinter:
                            extFile = "prn";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlSYLK:
                            extFile = "slk";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlTemplate:
                            extFile = "xlt";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlWebArchive:
                            extFile = "mhtml";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook:
                            extFile = "xlsx";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled:
                            extFile = "xlsm";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLTemplate:
                            extFile = "xltx";
                            break;
                        case Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLTemplateMacroEnabled:
                            extFile = "xltm";
                            break;
                    }
                    saveFileName = System.IO.Path.ChangeExtension(saveFileName, extFile);
                }
                saveFullPath = System.IO.Path.Combine(saveFilePath, saveFileName);
                if(System.IO.File.Exists(saveFullPath)) return true;
                else return false;
            }
            else {
                saveFullPath = fullWorkbookName;
                if(System.IO.File.Exists(fullWorkbookName)) return true;
                else return false;
            }
        }

        /// <summary>
        /// Shared by the range box and the header box. Selection tracking is off while the dialog
        /// is open and comes back on in the finally. An empty box opens the dialog with no preset
        /// range.
        /// </summary>
        private void onTextBoxRange_ButtonClick(object sender, EventArgs e) {
            AdxControls.TextBox textBox = sender as AdxControls.TextBox;
            string value = textBox.Text;
            this.SelectionManager.Enabled = false;
            Microsoft.Office.Interop.Excel.Range present = null, selection = null, temp = null, usedRange = null;
            Microsoft.Office.Interop.Excel.Worksheet selectionSheet = null;
            try
            {
                present = string.IsNullOrEmpty(value) ? null : adxRangeUtils.RangeByAddressLocal(value);
                if(textBox == sender)
                {
                    if(this.textBoxActionHeader == sender) this.selectRangeDialog.Prompt = Localization.messages.msgPromptDialogSelectSearchRange;
                    else this.selectRangeDialog.Prompt = Localization.ui.lblSelectDataRange;
                }
                this.selectRangeDialog.Title = Localization.ui.WizardTitle;
                if(this.selectRangeDialog.ShowDialog(present, textBox) == DialogResult.OK)
                {
                    selection = this.selectRangeDialog.GetSelectedRange();
                    // A null or invalid selection returns early, and the finally still releases
                    // references and restores tracking.
                    if(selection == null) return;
                    if(AddinManager.RangeIsNotValid(selection)) return;
                    if(textBox == sender)
                    {
                    // For the range box, the selection's sheet is activated and remembered as
                    // RangeSheet. On the first page the selection is widened to its used data
                    // range and then expanded. Both boxes' handling ends with
                    // AutoExpandRange_ColumnAssistant applied to the range box value.
                    if(textBox == this.textBoxRange)
                    {
                        selectionSheet = selection.Worksheet;
                        if(selectionSheet != null)
                        {
                            selectionSheet.Activate();
                            this.ActionProcess.SourceSSR.RangeSheet = adxExcelUtils.Application.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                            if(this.tabControl.ActiveTabIndex == 0)
                            {
                                usedRange = adxRangeUtils.GetUsedDataRange(selection);
                                if(selection != null) adxUtils.ReleaseComObject(selection);
                                selection = null;
                                // The old selection is released before reassignment. temp then
                                // keeps the expanded range so the finally releases each
                                // intermediate range once.
                                selection = adxRangeUtils.ExpandRange(usedRange, false, true, true);
                            }
                        }
                        temp = selection;
                        selection = adxRangeUtils.AutoExpandRange_ColumnAssistant(temp);
                    }
                    adxRangeUtils.RangeSelect(selection);
                    // The header box receives the chosen address as is, and the text is selected
                    // for quick replacement.
                    textBox.Text = adxRangeUtils.GetLocalAddress(selection);
                }
                    else
                    {
                        textBox.Text = value;
                    }
                    textBox.SelectAll();
                }
            }
            catch(EAdxExcelAddinException aw)
            {
                AddinManager.Logger.AddException("onTextBoxRange_ButtonClick", aw);
                if(aw is EAdxExcelAddinWarning)
                {
                    Messages.ShowWarning(AddinImages.split_table_all_16_64, aw.Message, Localization.ui.WizardTitle);
                }
                else if(aw is EAdxExcelUtilsException && (aw as EAdxExcelUtilsException).ErrorCode == 3)
                {
                    Messages.ShowWarning(AddinImages.split_table_all_16_64, AddinExpress.AddIns.Templates.Localization.messages.WarningSelectValidRange, Localization.ui.WizardTitle);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                if(present != null) adxUtils.ReleaseComObject(present);
                present = null;
                if(selection != null) adxUtils.ReleaseComObject(selection);
                selection = null;
                if(selectionSheet != null) adxUtils.ReleaseComObject(selectionSheet);
                selectionSheet = null;
                if(temp != null) adxUtils.ReleaseComObject(temp);
                temp = null;
                if(usedRange != null) adxUtils.ReleaseComObject(usedRange);
                usedRange = null;
                this.SelectionManager.Enabled = true;
            }
        }

        /// <summary>
        /// Stores the header choice, reselects the data range and mirrors the choice into Copy
        /// header. That checkbox then enables the header box and fills its address.
        /// </summary>
        private void onCheckBoxDataRangeHasHeader_CheckedChanged(object sender, EventArgs e) {
            if(sender == this.checkBoxDataRangeHasHeader) {
                this.ActionProcess.SourceSSR.HasHeaderRow = this.checkBoxDataRangeHasHeader.Checked;
                adxRangeUtils.RangeSelect(this.ActionProcess.SourceSSR.DataRange);
                this.checkBoxActionCopyHeader.Checked = this.checkBoxDataRangeHasHeader.Checked;
            }
        }

        /// <summary>
        /// Called by the run for each progress step with the number of rows processed so far.
        /// </summary>
        private void onActionProcess_ProcessRows(ActionProcess Sender) {
            this.labelRowsCount.Text = Sender.ProcessedRowsCount.ToString();
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it. Success returns OK. Failure turns Stop
        /// into a Close button bound to Cancel, so Esc or a click also leaves with Cancel.
        /// </summary>
        private void onActionProcess_AfterFinish(ActionProcess Sender, bool Success) {
            if(Success) {
                this.DialogResult = DialogResult.OK;
            } else {
                this.buttonStop.Text = Localization.ui.btnClose;
                this.buttonStop.DialogResult = DialogResult.Cancel;
                this.CancelButton = this.buttonStop;
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void onActionProcess_BeforeStart(ActionProcess Sender) {
            // Form-level key preview, and with it the F1 help key, is off while the run is active.
            this.KeyPreview = false;
            this.labelFinishMessage.Text = Localization.ui.CaptionInterruptSearching;
            this.labelRowsCountLabel.Visible = false;
            this.labelRowsCount.Visible = false;
        }

        private void onSource_AfterFillColumnNames(object Obj, bool AOnlyRefreshText) {
            fillTable(AOnlyRefreshText);
        }

        /// <summary>
        /// Rebuilds the rows when a full fill is requested or the table is empty. Otherwise it only
        /// rewrites texts, which requires one existing row per column. Each row's Tag keeps its
        /// column item for CheckKeyColumnsSelectedCount.
        /// </summary>
        private void fillTable(bool aOnlyRefreshText) {
            this.table.BeginLoadNodes();
            try {
                if(!aOnlyRefreshText || this.table.Nodes.Count <= 0) {
                    this.table.Nodes.Clear();
                    for(int i = 0; i < this.ActionProcess.SourceSSR.RangeColumns.Count; i++) {
                        TableNode node = this.table.Nodes.Add(false, new object[] { string.Empty, string.Empty});
                        node.Tag = this.ActionProcess.SourceSSR.RangeColumns[i];
                    }
                }
                for(int i = 0, j = 1; i < this.ActionProcess.SourceSSR.RangeColumns.Count; i++, j++)
                {
                    TableNode node = this.table.Nodes[i];
                    Microsoft.Office.Interop.Excel.Range tempDataSpecial = null;
                    Microsoft.Office.Interop.Excel.Range tempHeaderSpecial = null;
                    try {
                        // The first-row text comes from cell (1, j) of the visible data cells,
                        // where j is the 1-based column number. The visible range is fetched again
                        // for each column and released in the finally.
                        tempDataSpecial = adxRangeUtils.SpecialCells(this.ActionProcess.SourceSSR.DataRange, Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeVisible, Microsoft.Office.Interop.Excel.XlSpecialCellsValue.xlLogical);
                        tempHeaderSpecial = (Microsoft.Office.Interop.Excel.Range)tempDataSpecial.Cells[1, j];
                        node.SetValue(this.tableColumnNames, this.ActionProcess.SourceSSR.RangeColumns[i].ColumnName);
                        node.SetValue(this.tableColumnFirstRowContent, tempHeaderSpecial.Text);
                    } finally {
                        if(tempDataSpecial != null) {
                            adxUtils.ReleaseComObject(tempDataSpecial);
                        }
                        tempDataSpecial = null;
                        if(tempHeaderSpecial != null) {
                            adxUtils.ReleaseComObject(tempHeaderSpecial);
                        }
                        tempHeaderSpecial = null;
                    }
                }
            } finally {
                // EndLoadNodes runs even if a COM call throws, so the table never stays in load
                // mode.
                this.table.EndLoadNodes();
            }
        }

        /// <summary>
        /// Folder mode refuses to open the dialog for a missing folder and reverts the text to the
        /// value saved on Enter. The chosen folder always ends with a backslash. Clearing
        /// reloadSaveToDefault keeps setSaveTo from overwriting the text the user picked.
        /// </summary>
        private void edbtnSaveTo_ButtonClick(object sender, EventArgs e) {
            if(this.radioMultipleWB.Checked) {
                this.folderBrowserDialog.Description = Localization.ui.DescriptionSelectFolderDialog;
                string pathSave = getPath(this.textBoxSaveTo.Text);
                if(!System.IO.Directory.Exists(pathSave)) {
                    this.textBoxSaveTo.Text = this.tempTextEdbtnSaveToFolder;
                    this.textBoxSaveTo.SetTooltip(this.tempTextEdbtnSaveToFolder);
                    Messages.ShowWarning(AddinImages.split_table_all_16_64, Localization.messages.FolderPathError, Localization.ui.WizardTitle);
                    this.textBoxSaveTo.Focus();
                }
                else {
                    this.folderBrowserDialog.ShowNewFolderButton = true;
                    this.folderBrowserDialog.SelectedPath = pathSave;
                    if(this.folderBrowserDialog.ShowDialog() == DialogResult.OK) {
                        this.strFolderNameToSave = this.folderBrowserDialog.SelectedPath;
                        // Ensures the chosen folder ends with a backslash. For example, C:\Out
                        // becomes C:\Out\.
                        if(this.strFolderNameToSave.Substring(this.strFolderNameToSave.Length - 1) != "\\") {
                            this.strFolderNameToSave = this.strFolderNameToSave + "\\";
                        }
                        this.textBoxSaveTo.Text = this.strFolderNameToSave;
                        this.textBoxSaveTo.SetTooltip(this.strFolderNameToSave);
                    }
                }
                this.reloadSaveToDefault = false;
            } else if(this.radioNewWB.Checked) {
                string finalPath = string.Empty;
                string pathSave = this.textBoxSaveTo.Text.Trim();
                // In new-workbook mode the typed path is normalized first. The filter lists only
                // the active workbook's extension, so .xlsx gives "Excel files (*.xlsx)|*.xlsx".
                // The dialog opens in the folder part of that path.
                if(this.isValidPathName(pathSave, out finalPath)) {
                    string ext = GetCurrentWorkbookFileType();
                    string title = string.Format("Excel files (*{0})|*{0}", ext);
                    this.saveFileDialog.Filter = title;
                    this.saveFileDialog.FilterIndex = 1;
                    this.saveFileDialog.RestoreDirectory = true;
                    this.saveFileDialog.InitialDirectory = getCurrentWorkbookFolderName(finalPath);
                    this.saveFileDialog.FileName = finalPath;
                    if(this.saveFileDialog.ShowDialog() == DialogResult.OK) {
                        this.textBoxSaveTo.Text = this.saveFileDialog.FileName;
                        this.strFullFileNameToSave = this.saveFileDialog.FileName;
                        this.textBoxSaveTo.SetTooltip(this.strFullFileNameToSave);
                        this.ActionProcess.SourceSSR.FolderToSave = this.strFullFileNameToSave;
                    }
                }
                else {
                    // An invalid path reverts to the value saved when the box got focus, and the
                    // box is refocused.
                    this.textBoxSaveTo.Text = this.tempTextEdbtnSaveToFile;
                    this.textBoxSaveTo.SetTooltip(this.tempTextEdbtnSaveToFile);
                    Messages.ShowWarning(AddinImages.split_table_all_16_64, Localization.messages.FolderPathError, Localization.ui.WizardTitle);
                    this.textBoxSaveTo.Focus();
                }
                this.reloadSaveToDefault = false;
            }
        }

        private void onCheckBoxActionBegin_CheckStateChanged(object sender, EventArgs e) {
            this.textBoxActionBegin.Enabled = this.checkBoxActionBegin.Checked;
        }
        private void onCheckBoxActionEnd_CheckedChanged(object sender, EventArgs e) {
            this.textBoxActionEnd.Enabled = this.checkBoxActionEnd.Checked;
        }
        /// <summary>
        /// Checking the box enables the header box and fills it with the stored header range's
        /// address. Without a stored range, it uses the first row of the current Excel selection
        /// and selects that row.
        /// </summary>
        private void onCheckBoxActionCopyHeader_CheckedChanged(object sender, EventArgs e) {
            this.textBoxActionHeader.Enabled = this.checkBoxActionCopyHeader.Checked;
            if(this.checkBoxActionCopyHeader.Checked) {
                if(this.ActionProcess.SourceSSR.HeaderRange != null) {
                    this.textBoxActionHeader.Text = adxRangeUtils.GetLocalAddress(this.ActionProcess.SourceSSR.HeaderRange);
                } else {
                    Microsoft.Office.Interop.Excel.Range present = null, row = null, destHeader = null;
                    try {
                        present = adxExcelUtils.Application.Selection as Microsoft.Office.Interop.Excel.Range;
                        if(present != null) {
                            row = present.Rows;
                            destHeader = (Microsoft.Office.Interop.Excel.Range)row[1, Type.Missing];
                            adxRangeUtils.RangeSelect(destHeader);
                            this.textBoxActionHeader.Text = adxRangeUtils.GetLocalAddress(destHeader);
                        }
                    } finally {
                        if(present != null) adxUtils.ReleaseComObject(present); present = null;
                        if(row != null) adxUtils.ReleaseComObject(row); row = null;
                        if(destHeader != null) adxUtils.ReleaseComObject(destHeader); destHeader = null;
                    }
                }
            }
        }
        /// <summary>
        /// Switching mode sets reloadSaveToDefault, so setSaveTo reloads the stored default for the new
        /// mode. Multiple-workbook mode also strips characters that are not allowed in file names
        /// from the prefix and suffix.
        /// </summary>
        private void onRadio_CheckedChanged(object sender, EventArgs e) {
            this.reloadSaveToDefault = true;
            if(this.radioCurrentWB.Checked)
            {
                // Current-workbook mode needs no destination, so the save-to label and box are
                // disabled and left unchanged.
                this.labelActionSaveName.Text = Localization.ui.labelActionSaveName1;
                this.labelActionSaveTo.Enabled = false;
                this.textBoxSaveTo.Enabled = false;
            }
            else
            {
                if(this.radioNewWB.Checked)
                {
                    this.labelActionSaveName.Text = Localization.ui.labelActionSaveName1;
                }
                else if(this.radioMultipleWB.Checked)
                {
                    this.labelActionSaveName.Text = Localization.ui.labelActionSaveName2;
                    // Typing rules for the prefix and suffix are stricter in multiple-workbook
                    // mode, so existing text is cleaned when switching to it.
                    this.clearForbiddenWorkBookSymbols();
                }
                setSaveTo();
            }
        }
        /// <summary>
        /// Returns extension of the current workbook
        /// </summary>
        /// <returns>string, extension of the current workbook</returns>
        private string GetCurrentWorkbookFileType() {
            Microsoft.Office.Interop.Excel.Workbook aWorkbook = null;
            try {
                // Returns everything from the last dot of the full name. C:\Data\Book.xlsx gives
                // .xlsx. An unsaved Book1 has no dot, so Substring(-1) throws and the method
                // returns an empty string.
                aWorkbook = adxExcelUtils.Application.ActiveWorkbook;
                string ss = aWorkbook.FullName;
                return ss.Substring(ss.LastIndexOf("."));
            } catch(Exception e) {
                AddinManager.Logger.AddException("GetCurrentWorkbookFileType", e);
                return "";
            } finally {
                if(aWorkbook != null)
                    adxUtils.ReleaseComObject(aWorkbook);
                aWorkbook = null;
            }
        }
        /// <summary>
        /// Returns the folder of the active workbook with its trailing backslash. For an unsaved
        /// workbook, FullName has no backslash, LastIndexOf gives -1 and the result is empty.
        /// </summary>
        private string getCurrentWorkbookFolderName() {
            string retStr = string.Empty;
            Microsoft.Office.Interop.Excel.Workbook aWorkbook = null;
            try {
                aWorkbook = adxExcelUtils.Application.ActiveWorkbook;
                retStr = aWorkbook.FullName;
                retStr = retStr.Substring(0, retStr.LastIndexOf("\\") + 1);
            } finally {
                if(aWorkbook != null) {
                    adxUtils.ReleaseComObject(aWorkbook);
                }
                aWorkbook = null;
            }
            return retStr;
        }
        /// <summary>
        /// Same trimming for a typed path. C:\Out\Result.xlsx gives C:\Out\, and text without a
        /// backslash gives an empty string.
        /// </summary>
        private string getCurrentWorkbookFolderName(string textPath) {
            string retStr = string.Empty;
            retStr = textPath;
            retStr = retStr.Substring(0, retStr.LastIndexOf("\\") + 1);
            return retStr;
        }
        private void onTable_NodeCheckedChanged(object sender, TableCheckedChangedEventArgs e) {
            refreshItemsCountLabelsSSR();
        }

        private void onTable_NodeValueChanging(object sender, TableValueChangingEventArgs e) {
            // A null new value leaves the label unchanged. Any other edit recounts.
            if(e.NewValue == null) return;
            refreshItemsCountLabelsSSR();
        }
        /// <summary>
        /// Enables the destination controls for the two workbook modes. The stored default is
        /// written only while reloadSaveToDefault is set, so a path the user picked survives later
        /// calls.
        /// </summary>
        private void setSaveTo() {
            if(!this.radioCurrentWB.Checked) {
                this.labelActionSaveTo.Enabled = true;
                this.textBoxSaveTo.Enabled = true;
                if(this.radioNewWB.Checked) {
                    if(this.reloadSaveToDefault) {
                        this.textBoxSaveTo.Text = this.strFullFileNameToSave;
                        this.textBoxSaveTo.SetTooltip(this.strFullFileNameToSave);
                    }
                    this.labelActionSaveTo.Text = Localization.ui.lbActionSaveTo1;
                }
                else if(this.radioMultipleWB.Checked) {
                    if(this.reloadSaveToDefault) {
                        this.textBoxSaveTo.Text = this.strFolderNameToSave;
                        this.textBoxSaveTo.SetTooltip(this.strFolderNameToSave);
                    }
                    this.labelActionSaveTo.Text = Localization.ui.lbActionSaveTo2;
                }
            }
        }
        /// <summary>
        /// Saves the fallback value that Leave and the browse button restore on invalid input.
        /// New-workbook mode keeps the normalized path when valid and the trimmed text otherwise.
        /// Multiple-workbook mode keeps the folder if it exists, and the Documents folder if not.
        /// </summary>
        private void onTextBoxSaveTo_Enter(object sender, System.EventArgs e) {
            if(this.radioNewWB.Checked) {
                this.tempTextEdbtnSaveToFile = this.textBoxSaveTo.Text.Trim();
                string outFinalPath = string.Empty;
                if(this.isValidPathName(tempTextEdbtnSaveToFile, out outFinalPath)) {
                    this.tempTextEdbtnSaveToFile = outFinalPath;
                }
            }
            if(this.radioMultipleWB.Checked) {
                this.tempTextEdbtnSaveToFolder = getPath(this.textBoxSaveTo.Text);
                if(!System.IO.Directory.Exists(this.tempTextEdbtnSaveToFolder)) {
                    this.tempTextEdbtnSaveToFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }
        }
        /// <summary>
        /// Splits the text at the last backslash and always outputs a combined path, even when it
        /// returns false. C:\Out\Result with an existing folder and a .xlsx workbook returns true
        /// with C:\Out\Result.xlsx. Plain Result takes the Documents folder and is still valid.
        /// </summary>
        private bool isValidPathName(string textPath, out string finalPath) {
            bool isValid = true;
            string testPath = textPath.Trim();
            string folderPart = string.Empty;
            string namePart = string.Empty;
            if(testPath.LastIndexOf("\\") != -1) {
                int aPos = testPath.LastIndexOf("\\") + 1;
                folderPart = testPath.Substring(0, aPos);
                namePart = testPath.Substring(aPos, testPath.Length - aPos);
            } else {
                namePart = testPath;
            }

            if(!string.IsNullOrEmpty(folderPart)) {
                char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
                for(int i = 0; i < invalidPathChars.Length; i++) {
                    if(folderPart.Contains(invalidPathChars[i].ToString())) {
                        isValid = false;
                        break;
                    }
                }
                // Wildcards are rejected in the folder part in addition to the characters that
                // GetInvalidPathChars lists.
                if(folderPart.Contains("?") || folderPart.Contains("*")) {
                    isValid = false;
                }
                if(isValid) {
                    // A relative folder is resolved to a full path. A folder that does not exist
                    // makes the result invalid and is replaced with Documents.
                    folderPart = new System.IO.DirectoryInfo(folderPart).FullName;
                    if(!System.IO.Directory.Exists(folderPart)) {
                        isValid = false;
                        folderPart = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                } else {
                    folderPart = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            } else {
                folderPart = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            bool isAllowForInvalidFilenameChars = true;
            if(!string.IsNullOrEmpty(namePart)) {
                char[] invalidFilenameChars = System.IO.Path.GetInvalidFileNameChars();
                for(int i = 0; i < invalidFilenameChars.Length; i++) {
                    if(namePart.Contains(invalidFilenameChars[i].ToString())) {
                        isAllowForInvalidFilenameChars = false;
                        isValid = false;
                        break;
                    }
                }
                if(isAllowForInvalidFilenameChars) {
                    System.IO.FileInfo file = new System.IO.FileInfo(namePart);
                    var shortName = file.Name;
                    // A name without an extension takes the active workbook's extension. Bad
                    // characters or an empty name fall back to the default name and make the
                    // result invalid.
                    if(string.IsNullOrEmpty(file.Extension)) {
                        namePart = shortName + GetCurrentWorkbookFileType();
                    } else {
                        namePart = shortName;
                    }
                } else {
                    namePart = Localization.ui.DefaultFileName + GetCurrentWorkbookFileType();
                    isValid = false;
                }
            } else {
                namePart = Localization.ui.DefaultFileName + GetCurrentWorkbookFileType();
                isValid = false;
            }
            finalPath = System.IO.Path.Combine(folderPart, namePart);
            return isValid;
        }
        /// <summary>
        /// New-workbook mode normalizes valid text and stores it as FolderToSave. Invalid text
        /// reverts to the value saved on Enter, shows a warning and refocuses the box.
        /// </summary>
        private void onTextBoxSaveTo_Leave(object sender, System.EventArgs e){
            if(this.radioNewWB.Checked){
                string finalPath = string.Empty;
                if(this.isValidPathName(this.textBoxSaveTo.Text.Trim(), out finalPath)) {
                    this.textBoxSaveTo.Text = finalPath;
                    this.textBoxSaveTo.SetTooltip(finalPath);
                    this.strFullFileNameToSave = finalPath;
                    this.ActionProcess.SourceSSR.FolderToSave = this.strFullFileNameToSave;
                } else {
                    this.textBoxSaveTo.Text = this.tempTextEdbtnSaveToFile;
                    this.textBoxSaveTo.SetTooltip(this.tempTextEdbtnSaveToFile);
                    Messages.ShowWarning(AddinImages.split_table_all_16_64, Localization.messages.FolderPathError, Localization.ui.WizardTitle);
                    this.textBoxSaveTo.Focus();
                }
            }
            // Multiple-workbook mode accepts only an existing folder, normalized with a trailing
            // backslash, and remembers it as the folder default.
            if(this.radioMultipleWB.Checked) {
                string pathSave = getPath(this.textBoxSaveTo.Text);
                if(!System.IO.Directory.Exists(pathSave)) {
                    this.textBoxSaveTo.Text = this.tempTextEdbtnSaveToFolder;
                    this.textBoxSaveTo.SetTooltip(this.tempTextEdbtnSaveToFolder);
                    Messages.ShowWarning(AddinImages.split_table_all_16_64, Localization.messages.FolderPathError, Localization.ui.WizardTitle);
                    this.textBoxSaveTo.Focus();
                } else {
                    this.textBoxSaveTo.Text = pathSave;
                    this.textBoxSaveTo.SetTooltip(pathSave);
                    this.strFolderNameToSave = pathSave;
                }
            }
        }
        /// <summary>
        /// Trims the text and ensures a trailing backslash. Empty text becomes a lone backslash,
        /// which TabChanging rejects.
        /// </summary>
        private string getPath(string path) {
            path = path.Trim();
            if(!path.EndsWith("\\")) {
                path = path + "\\";
            }
            return path;
        }
        /// <summary>
        /// Shared by the prefix and suffix boxes. The edit is cancelled at the first forbidden
        /// character, checked against the worksheet set unless multiple-workbook mode is on, in
        /// which case the workbook set applies.
        /// </summary>
        private void onTextBoxActionEnd_TextChanging(object sender, TextChangingEventArgs e) {
            if(!this.radioMultipleWB.Checked) {
                for(int i = 0; i < Consts.forbiddenWorkSheetSymbols.Length; i++) {
                    if(e.NewText.IndexOf(Consts.forbiddenWorkSheetSymbols[i]) > -1) {
                        e.Cancel = true;
                        Messages.ShowWarning(AddinImages.split_table_all_16_64, Localization.messages.msgNoCorrectCharacterWS, Localization.ui.WizardTitle);
                        break;
                    }
                }
            }
            else {
                for(int i = 0; i < Consts.forbiddenWorkBookSymbols.Length; i++) {
                    if(e.NewText.IndexOf(Consts.forbiddenWorkBookSymbols[i]) > -1) {
                        e.Cancel = true;
                        Messages.ShowWarning(AddinImages.split_table_all_16_64, Localization.messages.msgNoCorrectCharacterWB, Localization.ui.WizardTitle);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Strips every workbook-forbidden character from the prefix and the suffix and writes the
        /// results back.
        /// </summary>
        private void clearForbiddenWorkBookSymbols() {
            string v1 = this.textBoxActionBegin.Text;
            string v2 = this.textBoxActionEnd.Text;
            for(int i = 0; i < Consts.forbiddenWorkBookSymbols.Length; i++) {
                v1 = deleteCharFromString(v1, Consts.forbiddenWorkBookSymbols[i]);
                v2 = deleteCharFromString(v2, Consts.forbiddenWorkBookSymbols[i]);
            }
            this.textBoxActionBegin.Text = v1;
            this.textBoxActionEnd.Text = v2;
        }

        /// <summary>
        /// Builds a copy without any occurrence of the character. Removing 'x' from "axbx" gives
        /// "ab", and an empty string stays empty.
        /// </summary>
        private static string deleteCharFromString(string s, char ch) {
            string result = string.Empty;
            for(int i = 0; i < s.Length; i++) {
                if(s[i] != ch) {
                    result = result + s[i].ToString();
                }
            }
            return result;
        }

        private void onTextBoxActionEnd_TextChanged(object sender, EventArgs e) {

        }

        private void onCheckBoxCopyFormats_CheckedChanged(object sender, EventArgs e) {
            // Stored in Options at once. ProcessData saves it, and Additional Options reloads the
            // checkbox from it.
            this.Options.CopyFormats = this.checkBoxCopyFormats.Checked;
        }

        private void on_Shown(object sender, EventArgs e) {
            // After the first layout, the shown size becomes the minimum, so the form cannot
            // shrink below it.
            this.AsyncDispatcher.PostCallback(
                "SwwWizard.SetMinimumSize",
                param => this.MinimumSize = this.Size,
                null, 120);
            this.buttonNext.Focus();
            
            var tLicInfo = new AdxThreadInfoCheck(true);
            tLicInfo.Execute(Consts.GetThreadInfoProperties(), AdxThreadInfoCheck.DialogueMode.OnlyFinalize, DisplayModeParameters.Instance);
        }

        /// <summary>
        /// Clears the owner link. A Cancel result restores the source range. Any exception is
        /// discarded so that closing never throws.
        /// </summary>
        private void on_FormClosed(object sender, FormClosedEventArgs e) {
            try {
                adxExcelUtils.ResetFormOwner(this);
                if(DialogResult == DialogResult.Cancel) { ActionProcess.RestoreRange(); }
            } catch (Exception) { }
        }
        /// <summary>
        /// Writes the checked count with a plural suffix that is empty only for exactly 1. The
        /// label is then moved so its right edge lines up with the table's right edge.
        /// </summary>
        private void refreshItemsCountLabelsSSR() 
        {
            // Keys
            var selectedCount = GetKeyColumns_CheckedCount();
            this.labelSelectedCountSSR.Text = string.Format(Localization.ui.lblSelectedCountSSRFormat, 
                    selectedCount, 
                    selectedCount == 1 ? "" : Localization.ui.lblSelectedCountSSRFormatS);
            this.labelSelectedCountSSR.Location = new Point(this.table.Right - this.labelSelectedCountSSR.Width, this.labelSelectedCountSSR.Location.Y);
        }

        /// <summary>
        /// A copy that is neither fully registered and activated nor within its trial disables Next
        /// and hides Back, which keeps the wizard on the first page.
        /// </summary>
        internal void UpdateState(AdxThreadInfo info) {
            if(!info.RegisteredVersion || !info.ActivatedVersion) {
                if(info.TrialDays < 1) {
                    this.buttonNext.Enabled = false;
                    this.buttonBack.Visible = false;
                }
            }
        }

        private void onButtonCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Writes an address into the box of the active page. The range box takes it without
        /// events, the header box takes it as plain text, and every other page ignores it.
        /// </summary>
        internal void SetRangeText(string address) {
            if(this.tabControl.ActiveTab == this.tabPageSelectTable) { this.textBoxRange.SetValidRangeAddressTextWithoutEvents(address); }
            else if(this.tabControl.ActiveTab == this.tabPageAdditionalOptions) { this.textBoxActionHeader.Text = address; }
        }

        private void onTextBoxActionHeader_EnabledChanged(object sender, EventArgs e) {
            // Selection tracking stays on exactly while the header box accepts input.
            this.SelectionManager.Enabled = this.textBoxActionHeader.Enabled;
        }

        private void onTabPageSelectTable_Paint(object sender, PaintEventArgs e) {
            // Each page's Paint handler forwards to the same painter. The checks skip painting in
            // design mode and before the constructor has created the painter.
            if(!this.DesignMode && this.stepsPainter != null) {
                this.stepsPainter.OnPaint(e);
            }
        }
        private void onTabPageKeyColumns_Paint(object sender, PaintEventArgs e) {
            if(!this.DesignMode && this.stepsPainter != null) {
                this.stepsPainter.OnPaint(e);
            }
        }
        private void onTabPageFinish_Paint(object sender, PaintEventArgs e) {
            if(!this.DesignMode && this.stepsPainter != null) {
                this.stepsPainter.OnPaint(e);
            }
        }
        private void onTabPageAdditionalOptions_Paint(object sender, PaintEventArgs e) {
            if(!this.DesignMode && this.stepsPainter != null) {
                this.stepsPainter.OnPaint(e);
            }
        }
        private void onTabPageAction_Paint(object sender, PaintEventArgs e) {
            if(!this.DesignMode && this.stepsPainter != null) {
                this.stepsPainter.OnPaint(e);
            }
        }

        private void onTextBoxSaveTo_TextChanging(object sender, TextChangingEventArgs e) {
            string newText = getPath(e.NewText);
            this.textBoxSaveTo.SetTooltip(newText);
        }

        private void resizeTree(AdxControls.Table treeList) {
            // Caps the table's auto height at the space left below it on its page, minus a
            // DPI-scaled offset. On a page 438 pixels high with the table at 116, the cap is 322
            // minus that offset.
            treeList.AutoHeightMaxValue = treeList.Parent.Height - treeList.Top - DPIUtils.GetSizeFromDpiInt(adxUtils.TreeListBottomOffset56);
        }

        private void onTabPageKeyColumns_Resize(object sender, EventArgs e) {
            // Recomputes the cap whenever the key column page changes size.
            this.resizeTree(this.table);
        }

        private void onPanelBottom_Paint(object sender, PaintEventArgs e) {
            Image image = DPIImages.Grip;
            // Draws the grip image in the bottom-right corner of the bottom panel, inset by 1
            // pixel on each side.
            Point p = new Point(this.panelBottom.Width - image.Width - 1, this.panelBottom.Height - image.Height - 1);
            e.Graphics.DrawImage(image, p);
        }
        #endregion
    }
}
