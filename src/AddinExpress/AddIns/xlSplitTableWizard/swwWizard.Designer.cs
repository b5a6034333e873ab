namespace AddinExpress.AddIns.xlSplitTableWizard {
    using System;

    public partial class swwWizard {
        private int stepsCount=5; private bool reloadSaveToDefault=true; private string strFolderNameToSave=string.Empty,strFullFileNameToSave=string.Empty,tempTextEdbtnSaveToFolder=string.Empty,tempTextEdbtnSaveToFile=string.Empty;

        private System.ComponentModel.IContainer components = null;
        private AddinExpress.AddIns.AdxControls.Button buttonStop;
        private AddinExpress.AddIns.AdxControls.Button buttonCancel;
        private AddinExpress.AddIns.AdxControls.Button buttonNext;
        private AddinExpress.AddIns.AdxControls.Button buttonBack;
        private AddinExpress.AddIns.AdxControls.Button buttonFinish;
        private AddinExpress.AddIns.AdxControls.TabPage tabPageFinish;
        private AddinExpress.AddIns.AdxControls.Label labelRowsCount;
        private AddinExpress.AddIns.AdxControls.Label labelRowsCountLabel;
        private System.Windows.Forms.ProgressBar progressSearch;
        private System.Windows.Forms.Panel panelCurrentSettings;
        private AddinExpress.AddIns.AdxControls.Label labelKeyColumnsCaption;
        private AddinExpress.AddIns.AdxControls.Label labelSingleRangeKeyColumns;
        private AddinExpress.AddIns.AdxControls.Label labelSingleRangeAction;
        private AddinExpress.AddIns.AdxControls.Label labelFinishMessage;
        private AddinExpress.AddIns.AdxControls.TabPage tabPageSelectTable;
        private AddinExpress.AddIns.Templates.CustomControls.SelectRangeButtonEdit textBoxRange;
        private AddinExpress.AddIns.AdxControls.Label labelSelectDataRange;
        private AddinExpress.AddIns.AdxControls.TabPage tabPageAction;
        private AddinExpress.AddIns.AdxControls.TextBox textBoxSaveTo;
        private AddinExpress.AddIns.AdxControls.Label labelActionSaveTo;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private AddinExpress.AddIns.AdxControls.Label labelActionSplitTo;
        private AddinExpress.AddIns.AdxControls.TextBox textBoxActionEnd;
        private AddinExpress.AddIns.AdxControls.TextBox textBoxActionBegin;
        private AddinExpress.AddIns.AdxControls.CheckBox checkBoxActionEnd;
        private AddinExpress.AddIns.AdxControls.CheckBox checkBoxActionBegin;
        private AddinExpress.AddIns.AdxControls.Label labelActionSaveName;
        private AddinExpress.AddIns.Templates.CustomControls.SelectRangeButtonEdit textBoxActionHeader;
        private AddinExpress.AddIns.AdxControls.CheckBox checkBoxActionCopyHeader;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private AddinExpress.AddIns.AdxControls.Label labelAddText;
        private AddinExpress.AddIns.AdxControls.BottomPanel panelBottom;
        private AddinExpress.AddIns.AdxControls.CheckBox checkBoxCopyFormats;
        private AddinExpress.AddIns.AdxControls.TabPage tabPageAdditionalOptions;
        private AddinExpress.AddIns.AdxControls.Label labelHeaderAndFormatting;
        private AddinExpress.AddIns.Templates.CustomControls.WizardStepControl wizardStepControl1;
        private AddinExpress.AddIns.AdxControls.TabPage tabPageKeyColumns;
        private AddinExpress.AddIns.AdxControls.Table table;
        private AddinExpress.AddIns.AdxControls.TableColumn tableColumnNames;
        private AddinExpress.AddIns.AdxControls.TableColumn tableColumnFirstRowContent;
        private AddinExpress.AddIns.AdxControls.CheckBox checkBoxDataRangeHasHeader;
        private AddinExpress.AddIns.Templates.CustomControls.WizardStepControl wizardStepControl2;
        private AddinExpress.AddIns.AdxControls.Label labelSelectedCountSSR;
        private AddinExpress.AddIns.Templates.CustomControls.WizardStepControl wizardStepControl3;
        private AddinExpress.AddIns.Templates.CustomControls.WizardStepControl wizardStepControl4;
        private AddinExpress.AddIns.AdxControls.Label labelCurrentSettings;
        private AddinExpress.AddIns.Templates.CustomControls.WizardStepControl wizardStepControl5;
        internal AddinExpress.AddIns.AdxControls.TabControl tabControl;
        private AddinExpress.AddIns.XL.SelectRangeDialog selectRangeDialog;
        private AddinExpress.AddIns.AdxControls.RadioButton radioMultipleWB;
        private AddinExpress.AddIns.AdxControls.RadioButton radioNewWB;
        private AddinExpress.AddIns.AdxControls.RadioButton radioCurrentWB;
        private AddinExpress.AddIns.AdxControls.RadioButton radioNumber;
        private AddinExpress.AddIns.AdxControls.RadioButton radioKeyValues;
        private AddinExpress.AddIns.AdxControls.Button buttonBrowse;

        protected override void Dispose(bool disposing){if(disposing&&(components!=null)){components.Dispose();}base.Dispose(disposing);}

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(swwWizard));
            this.buttonBack = new AddinExpress.AddIns.AdxControls.Button();
            this.buttonStop = new AddinExpress.AddIns.AdxControls.Button();
            this.buttonCancel = new AddinExpress.AddIns.AdxControls.Button();
            this.buttonNext = new AddinExpress.AddIns.AdxControls.Button();
            this.buttonFinish = new AddinExpress.AddIns.AdxControls.Button();
            this.tabPageFinish = new AddinExpress.AddIns.AdxControls.TabPage();
            this.wizardStepControl5 = new AddinExpress.AddIns.Templates.CustomControls.WizardStepControl();
            this.labelCurrentSettings = new AddinExpress.AddIns.AdxControls.Label();
            this.labelRowsCount = new AddinExpress.AddIns.AdxControls.Label();
            this.labelFinishMessage = new AddinExpress.AddIns.AdxControls.Label();
            this.labelRowsCountLabel = new AddinExpress.AddIns.AdxControls.Label();
            this.progressSearch = new System.Windows.Forms.ProgressBar();
            this.panelCurrentSettings = new System.Windows.Forms.Panel();
            this.labelKeyColumnsCaption = new AddinExpress.AddIns.AdxControls.Label();
            this.labelSingleRangeKeyColumns = new AddinExpress.AddIns.AdxControls.Label();
            this.labelSingleRangeAction = new AddinExpress.AddIns.AdxControls.Label();
            this.tabPageSelectTable = new AddinExpress.AddIns.AdxControls.TabPage();
            this.wizardStepControl1 = new AddinExpress.AddIns.Templates.CustomControls.WizardStepControl();
            this.textBoxRange = new AddinExpress.AddIns.Templates.CustomControls.SelectRangeButtonEdit();
            this.labelSelectDataRange = new AddinExpress.AddIns.AdxControls.Label();
            this.tabControl = new AddinExpress.AddIns.AdxControls.TabControl();
            this.tabPageKeyColumns = new AddinExpress.AddIns.AdxControls.TabPage();
            this.labelSelectedCountSSR = new AddinExpress.AddIns.AdxControls.Label();
            this.table = new AddinExpress.AddIns.AdxControls.Table();
            this.tableColumnNames = new AddinExpress.AddIns.AdxControls.TableColumn();
            this.tableColumnFirstRowContent = new AddinExpress.AddIns.AdxControls.TableColumn();
            this.checkBoxDataRangeHasHeader = new AddinExpress.AddIns.AdxControls.CheckBox();
            this.wizardStepControl2 = new AddinExpress.AddIns.Templates.CustomControls.WizardStepControl();
            this.tabPageAction = new AddinExpress.AddIns.AdxControls.TabPage();
            this.radioMultipleWB = new AddinExpress.AddIns.AdxControls.RadioButton();
            this.radioNewWB = new AddinExpress.AddIns.AdxControls.RadioButton();
            this.radioCurrentWB = new AddinExpress.AddIns.AdxControls.RadioButton();
            this.wizardStepControl3 = new AddinExpress.AddIns.Templates.CustomControls.WizardStepControl();
            this.labelActionSplitTo = new AddinExpress.AddIns.AdxControls.Label();
            this.textBoxSaveTo = new AddinExpress.AddIns.AdxControls.TextBox();
            this.buttonBrowse = new AddinExpress.AddIns.AdxControls.Button();
            this.labelActionSaveTo = new AddinExpress.AddIns.AdxControls.Label();
            this.tabPageAdditionalOptions = new AddinExpress.AddIns.AdxControls.TabPage();
            this.radioNumber = new AddinExpress.AddIns.AdxControls.RadioButton();
            this.radioKeyValues = new AddinExpress.AddIns.AdxControls.RadioButton();
            this.wizardStepControl4 = new AddinExpress.AddIns.Templates.CustomControls.WizardStepControl();
            this.labelHeaderAndFormatting = new AddinExpress.AddIns.AdxControls.Label();
            this.checkBoxCopyFormats = new AddinExpress.AddIns.AdxControls.CheckBox();
            this.labelAddText = new AddinExpress.AddIns.AdxControls.Label();
            this.textBoxActionHeader = new AddinExpress.AddIns.Templates.CustomControls.SelectRangeButtonEdit();
            this.checkBoxActionCopyHeader = new AddinExpress.AddIns.AdxControls.CheckBox();
            this.textBoxActionEnd = new AddinExpress.AddIns.AdxControls.TextBox();
            this.textBoxActionBegin = new AddinExpress.AddIns.AdxControls.TextBox();
            this.checkBoxActionEnd = new AddinExpress.AddIns.AdxControls.CheckBox();
            this.checkBoxActionBegin = new AddinExpress.AddIns.AdxControls.CheckBox();
            this.labelActionSaveName = new AddinExpress.AddIns.AdxControls.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.panelBottom = new AddinExpress.AddIns.AdxControls.BottomPanel();
            this.selectRangeDialog = new AddinExpress.AddIns.XL.SelectRangeDialog();
            this.tabPageFinish.SuspendLayout();
            this.panelCurrentSettings.SuspendLayout();
            this.tabPageSelectTable.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageKeyColumns.SuspendLayout();
            this.tabPageAction.SuspendLayout();
            this.textBoxSaveTo.SuspendLayout();
            this.tabPageAdditionalOptions.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBack.Badge = -1;
            this.buttonBack.ButtonType = AddinExpress.AddIns.AdxControls.ButtonType.Regular;
            this.buttonBack.Enabled = false;
            this.buttonBack.Image = null;
            this.buttonBack.Location = new System.Drawing.Point(340, 15);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(78, 24);
            this.buttonBack.TabIndex = 0;
            this.buttonBack.Text = "< &Back";
            this.buttonBack.WithArrow = false;
            this.buttonBack.Click += new System.EventHandler(this.onButtonBack_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStop.Badge = -1;
            this.buttonStop.ButtonType = AddinExpress.AddIns.AdxControls.ButtonType.Regular;
            this.buttonStop.Image = null;
            this.buttonStop.Location = new System.Drawing.Point(508, 15);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(78, 24);
            this.buttonStop.TabIndex = 2;
            this.buttonStop.Text = "Stop";
            this.buttonStop.WithArrow = false;
            this.buttonStop.Click += new System.EventHandler(this.onButtonStop_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Badge = -1;
            this.buttonCancel.ButtonType = AddinExpress.AddIns.AdxControls.ButtonType.Regular;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Image = null;
            this.buttonCancel.Location = new System.Drawing.Point(508, 15);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(78, 24);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.WithArrow = false;
            this.buttonCancel.Click += new System.EventHandler(this.onButtonCancel_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.Badge = -1;
            this.buttonNext.ButtonType = AddinExpress.AddIns.AdxControls.ButtonType.Primary;
            this.buttonNext.Enabled = false;
            this.buttonNext.Image = null;
            this.buttonNext.Location = new System.Drawing.Point(424, 15);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(78, 24);
            this.buttonNext.TabIndex = 1;
            this.buttonNext.Text = "&Next >";
            this.buttonNext.WithArrow = false;
            this.buttonNext.Click += new System.EventHandler(this.onButtonNext_Click);
            // 
            // buttonFinish
            // 
            this.buttonFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFinish.Badge = -1;
            this.buttonFinish.ButtonType = AddinExpress.AddIns.AdxControls.ButtonType.Primary;
            this.buttonFinish.Image = null;
            this.buttonFinish.Location = new System.Drawing.Point(424, 15);
            this.buttonFinish.Name = "buttonFinish";
            this.buttonFinish.Size = new System.Drawing.Size(78, 24);
            this.buttonFinish.TabIndex = 1;
            this.buttonFinish.Text = "Finish";
            this.buttonFinish.Visible = false;
            this.buttonFinish.WithArrow = false;
            this.buttonFinish.Click += new System.EventHandler(this.onButtonFinish_Click);
            // 
            // tabPageFinish
            // 
            this.tabPageFinish.Controls.Add(this.wizardStepControl5);
            this.tabPageFinish.Controls.Add(this.labelCurrentSettings);
            this.tabPageFinish.Controls.Add(this.labelRowsCount);
            this.tabPageFinish.Controls.Add(this.labelFinishMessage);
            this.tabPageFinish.Controls.Add(this.labelRowsCountLabel);
            this.tabPageFinish.Controls.Add(this.progressSearch);
            this.tabPageFinish.Controls.Add(this.panelCurrentSettings);
            this.tabPageFinish.Location = new System.Drawing.Point(0, -1);
            this.tabPageFinish.Name = "tabPageFinish";
            this.tabPageFinish.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.tabPageFinish.Size = new System.Drawing.Size(604, 438);
            this.tabPageFinish.TabIndex = 4;
            this.tabPageFinish.TabStop = true;
            this.tabPageFinish.Text = "Finish";
            this.tabPageFinish.Paint += new System.Windows.Forms.PaintEventHandler(this.onTabPageFinish_Paint);
            // 
            // wizardStepControl5
            // 
            this.wizardStepControl5.CaptionText = "Processing...";
            this.wizardStepControl5.CaptionToolTipVisible = false;
            this.wizardStepControl5.Location = new System.Drawing.Point(18, 17);
            this.wizardStepControl5.Name = "wizardStepControl5";
            this.wizardStepControl5.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.wizardStepControl5.Size = new System.Drawing.Size(338, 28);
            this.wizardStepControl5.StepText = "Step 5 of 5:";
            this.wizardStepControl5.TabIndex = 44;
            this.wizardStepControl5.Text = null;
            // 
            // labelCurrentSettings
            // 
            this.labelCurrentSettings.AutoSize = true;
            this.labelCurrentSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelCurrentSettings.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelCurrentSettings.Location = new System.Drawing.Point(18, 149);
            this.labelCurrentSettings.Name = "labelCurrentSettings";
            this.labelCurrentSettings.Size = new System.Drawing.Size(112, 15);
            this.labelCurrentSettings.TabIndex = 32;
            this.labelCurrentSettings.Text = "Your current settings:";
            // 
            // labelRowsCount
            // 
            this.labelRowsCount.AutoSize = true;
            this.labelRowsCount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelRowsCount.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelRowsCount.Location = new System.Drawing.Point(504, 83);
            this.labelRowsCount.Name = "labelRowsCount";
            this.labelRowsCount.Size = new System.Drawing.Size(6, 15);
            this.labelRowsCount.TabIndex = 16;
            this.labelRowsCount.Text = "0";
            this.labelRowsCount.Visible = false;
            // 
            // labelFinishMessage
            // 
            this.labelFinishMessage.AutoSize = true;
            this.labelFinishMessage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelFinishMessage.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelFinishMessage.Location = new System.Drawing.Point(18, 82);
            this.labelFinishMessage.Name = "labelFinishMessage";
            this.labelFinishMessage.Size = new System.Drawing.Size(236, 15);
            this.labelFinishMessage.TabIndex = 1;
            this.labelFinishMessage.Text = "To start search and processing, click \"Finish\".";
            // 
            // labelRowsCountLabel
            // 
            this.labelRowsCountLabel.AutoSize = true;
            this.labelRowsCountLabel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelRowsCountLabel.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelRowsCountLabel.Location = new System.Drawing.Point(414, 82);
            this.labelRowsCountLabel.Name = "labelRowsCountLabel";
            this.labelRowsCountLabel.Size = new System.Drawing.Size(87, 15);
            this.labelRowsCountLabel.TabIndex = 15;
            this.labelRowsCountLabel.Text = "Rows processed:";
            this.labelRowsCountLabel.Visible = false;
            // 
            // progressSearch
            // 
            this.progressSearch.Location = new System.Drawing.Point(18, 112);
            this.progressSearch.Name = "progressSearch";
            this.progressSearch.Size = new System.Drawing.Size(538, 20);
            this.progressSearch.TabIndex = 14;
            // 
            // panelCurrentSettings
            // 
            this.panelCurrentSettings.AutoSize = true;
            this.panelCurrentSettings.Controls.Add(this.labelKeyColumnsCaption);
            this.panelCurrentSettings.Controls.Add(this.labelSingleRangeKeyColumns);
            this.panelCurrentSettings.Controls.Add(this.labelSingleRangeAction);
            this.panelCurrentSettings.Location = new System.Drawing.Point(18, 169);
            this.panelCurrentSettings.Margin = new System.Windows.Forms.Padding(0);
            this.panelCurrentSettings.Name = "panelCurrentSettings";
            this.panelCurrentSettings.Size = new System.Drawing.Size(543, 222);
            this.panelCurrentSettings.TabIndex = 3;
            // 
            // labelKeyColumnsCaption
            // 
            this.labelKeyColumnsCaption.AutoSize = true;
            this.labelKeyColumnsCaption.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelKeyColumnsCaption.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelKeyColumnsCaption.Location = new System.Drawing.Point(10, 66);
            this.labelKeyColumnsCaption.Margin = new System.Windows.Forms.Padding(0);
            this.labelKeyColumnsCaption.Name = "labelKeyColumnsCaption";
            this.labelKeyColumnsCaption.Size = new System.Drawing.Size(209, 15);
            this.labelKeyColumnsCaption.TabIndex = 2;
            this.labelKeyColumnsCaption.Text = "The values are splited in these columns:";
            this.labelKeyColumnsCaption.Visible = false;
            // 
            // labelSingleRangeKeyColumns
            // 
            this.labelSingleRangeKeyColumns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelSingleRangeKeyColumns.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelSingleRangeKeyColumns.Location = new System.Drawing.Point(8, 70);
            this.labelSingleRangeKeyColumns.Name = "labelSingleRangeKeyColumns";
            this.labelSingleRangeKeyColumns.Size = new System.Drawing.Size(0, 136);
            this.labelSingleRangeKeyColumns.TabIndex = 1;
            this.labelSingleRangeKeyColumns.Text = "  column 1 \r\n  column 2 \r\n  column 3 \r\n  column 4 \r\n  column 5\r\n  column 6\r\n  column 7\r\n  column 8\r\n  .....\r\nTOTAL - 8 Columns";
            // 
            // labelSingleRangeAction
            // 
            this.labelSingleRangeAction.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelSingleRangeAction.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelSingleRangeAction.Location = new System.Drawing.Point(8, 16);
            this.labelSingleRangeAction.Name = "labelSingleRangeAction";
            this.labelSingleRangeAction.Size = new System.Drawing.Size(378, 49);
            this.labelSingleRangeAction.TabIndex = 0;
            this.labelSingleRangeAction.Text = "The range being split is [{0}]\r\n ";
            // 
            // tabPageSelectTable
            // 
            this.tabPageSelectTable.Controls.Add(this.wizardStepControl1);
            this.tabPageSelectTable.Controls.Add(this.textBoxRange);
            this.tabPageSelectTable.Controls.Add(this.labelSelectDataRange);
            this.tabPageSelectTable.Location = new System.Drawing.Point(0, -1);
            this.tabPageSelectTable.Name = "tabPageSelectTable";
            this.tabPageSelectTable.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.tabPageSelectTable.Size = new System.Drawing.Size(604, 438);
            this.tabPageSelectTable.TabIndex = 0;
            this.tabPageSelectTable.TabStop = true;
            this.tabPageSelectTable.Text = "Step 1";
            this.tabPageSelectTable.Paint += new System.Windows.Forms.PaintEventHandler(this.onTabPageSelectTable_Paint);
            // 
            // wizardStepControl1
            // 
            this.wizardStepControl1.CaptionText = "Select a table";
            this.wizardStepControl1.CaptionToolTipVisible = false;
            this.wizardStepControl1.Location = new System.Drawing.Point(18, 17);
            this.wizardStepControl1.Name = "wizardStepControl1";
            this.wizardStepControl1.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.wizardStepControl1.Size = new System.Drawing.Size(538, 28);
            this.wizardStepControl1.StepText = "Step 1 of 5:";
            this.wizardStepControl1.TabIndex = 10;
            this.wizardStepControl1.Text = null;
            // 
            // textBoxRange
            // 
            this.textBoxRange.AllowOnlyNumbers = false;
            this.textBoxRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRange.AutoResetErrorMode = true;
            this.textBoxRange.CheckRangeAddress = false;
            this.textBoxRange.EnableEvents = true;
            this.textBoxRange.ErrorFrame = false;
            this.textBoxRange.ErrorMode = AddinExpress.AddIns.AdxControls.TextBoxErrorMode.None;
            this.textBoxRange.Location = new System.Drawing.Point(127, 185);
            this.textBoxRange.MaxLength = 32767;
            this.textBoxRange.Multiline = false;
            this.textBoxRange.Name = "textBoxRange";
            this.textBoxRange.PasswordChar = '\0';
            this.textBoxRange.Placeholder = null;
            this.textBoxRange.RangeAddress = "";
            this.textBoxRange.ReadOnly = false;
            this.textBoxRange.SelectRange = false;
            this.textBoxRange.ShowButtonsOnlyFocused = false;
            this.textBoxRange.Size = new System.Drawing.Size(345, 24);
            this.textBoxRange.TabIndex = 0;
            this.textBoxRange.UseDefaultStyle = true;
            this.textBoxRange.ButtonClick += new System.EventHandler(this.onTextBoxRange_ButtonClick);
            // 
            // labelSelectDataRange
            // 
            this.labelSelectDataRange.AutoSize = true;
            this.labelSelectDataRange.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelSelectDataRange.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelSelectDataRange.Location = new System.Drawing.Point(127, 156);
            this.labelSelectDataRange.Name = "labelSelectDataRange";
            this.labelSelectDataRange.Size = new System.Drawing.Size(90, 15);
            this.labelSelectDataRange.TabIndex = 2;
            this.labelSelectDataRange.Text = "Select your table:";
            // 
            // tabControl
            // 
            this.tabControl.ActiveTabIndex = 0;
            this.tabControl.Controls.Add(this.tabPageSelectTable);
            this.tabControl.Controls.Add(this.tabPageKeyColumns);
            this.tabControl.Controls.Add(this.tabPageAction);
            this.tabControl.Controls.Add(this.tabPageAdditionalOptions);
            this.tabControl.Controls.Add(this.tabPageFinish);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.ShowHeader = false;
            this.tabControl.Size = new System.Drawing.Size(604, 437);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPages.Add(this.tabPageSelectTable);
            this.tabControl.TabPages.Add(this.tabPageKeyColumns);
            this.tabControl.TabPages.Add(this.tabPageAction);
            this.tabControl.TabPages.Add(this.tabPageAdditionalOptions);
            this.tabControl.TabPages.Add(this.tabPageFinish);
            this.tabControl.TabType = AddinExpress.AddIns.AdxControls.TabType.Standard;
            this.tabControl.TabChanged += new System.EventHandler(this.onTabControl_TabChanged);
            this.tabControl.TabChanging += new AddinExpress.AddIns.AdxControls.TabChangingEventHandler(this.onTabControl_TabChanging);
            // 
            // tabPageKeyColumns
            // 
            this.tabPageKeyColumns.BackColor = System.Drawing.Color.Transparent;
            this.tabPageKeyColumns.Controls.Add(this.labelSelectedCountSSR);
            this.tabPageKeyColumns.Controls.Add(this.table);
            this.tabPageKeyColumns.Controls.Add(this.checkBoxDataRangeHasHeader);
            this.tabPageKeyColumns.Controls.Add(this.wizardStepControl2);
            this.tabPageKeyColumns.Location = new System.Drawing.Point(0, -1);
            this.tabPageKeyColumns.Name = "tabPageKeyColumns";
            this.tabPageKeyColumns.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.tabPageKeyColumns.Size = new System.Drawing.Size(604, 438);
            this.tabPageKeyColumns.TabIndex = 1;
            this.tabPageKeyColumns.TabStop = true;
            this.tabPageKeyColumns.Text = "tsKeyColumns";
            this.tabPageKeyColumns.Paint += new System.Windows.Forms.PaintEventHandler(this.onTabPageKeyColumns_Paint);
            this.tabPageKeyColumns.Resize += new System.EventHandler(this.onTabPageKeyColumns_Resize);
            // 
            // labelSelectedCountSSR
            // 
            this.labelSelectedCountSSR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSelectedCountSSR.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelSelectedCountSSR.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelSelectedCountSSR.Location = new System.Drawing.Point(384, 87);
            this.labelSelectedCountSSR.MinimumSize = new System.Drawing.Size(19, 0);
            this.labelSelectedCountSSR.Name = "labelSelectedCountSSR";
            this.labelSelectedCountSSR.Size = new System.Drawing.Size(203, 15);
            this.labelSelectedCountSSR.TabIndex = 21;
            this.labelSelectedCountSSR.Text = "10 columns selected";
            this.labelSelectedCountSSR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // table
            // 
            this.table.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.table.AutoHeight = true;
            this.table.AutoHeightMaxValue = 0;
            this.table.ColumnHeadersVisible = true;
            this.table.Columns.Add(this.tableColumnNames);
            this.table.Columns.Add(this.tableColumnFirstRowContent);
            this.table.EditorBehavior = AddinExpress.AddIns.AdxControls.TableEditorBehavior.Default;
            this.table.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.table.HighlightCheckedNode = false;
            this.table.HighlightedText = null;
            this.table.Location = new System.Drawing.Point(19, 116);
            this.table.MultiSelect = false;
            this.table.Name = "table";
            this.table.ShowCheckboxes = true;
            this.table.Size = new System.Drawing.Size(570, 26);
            this.table.TabIndex = 1;
            this.table.UseDefaultStyle = true;
            this.table.NodeCheckedChanged += new AddinExpress.AddIns.AdxControls.TableCheckedChangedEventHandler(this.onTable_NodeCheckedChanged);
            this.table.NodeValueChanging += new AddinExpress.AddIns.AdxControls.TableValueChangingEventHandler(this.onTable_NodeValueChanging);
            // 
            // tableColumnNames
            // 
            this.tableColumnNames.AllowHighlightText = true;
            this.tableColumnNames.AllowSort = false;
            this.tableColumnNames.Caption = "Columns";
            this.tableColumnNames.Checked = false;
            this.tableColumnNames.ColumnType = AddinExpress.AddIns.AdxControls.TableColumnType.Text;
            this.tableColumnNames.FieldName = "Columns";
            this.tableColumnNames.Fixed = false;
            this.tableColumnNames.Items = ((System.Collections.Generic.List<object>)(resources.GetObject("tableColumnNames.Items")));
            this.tableColumnNames.MaxPopupItemsCount = 10;
            this.tableColumnNames.MinimumWidth = 5;
            this.tableColumnNames.NullValue = "";
            this.tableColumnNames.ShowHeaderCheckBox = false;
            this.tableColumnNames.SortOrder = System.Windows.Forms.SortOrder.None;
            this.tableColumnNames.Visible = true;
            this.tableColumnNames.Width = 160;
            // 
            // tableColumnFirstRowContent
            // 
            this.tableColumnFirstRowContent.AllowHighlightText = true;
            this.tableColumnFirstRowContent.AllowSort = false;
            this.tableColumnFirstRowContent.Caption = "1st row content";
            this.tableColumnFirstRowContent.Checked = false;
            this.tableColumnFirstRowContent.ColumnType = AddinExpress.AddIns.AdxControls.TableColumnType.Text;
            this.tableColumnFirstRowContent.FieldName = "1st row content";
            this.tableColumnFirstRowContent.Fixed = false;
            this.tableColumnFirstRowContent.Items = ((System.Collections.Generic.List<object>)(resources.GetObject("tableColumnFirstRowContent.Items")));
            this.tableColumnFirstRowContent.MaxPopupItemsCount = 10;
            this.tableColumnFirstRowContent.MinimumWidth = 5;
            this.tableColumnFirstRowContent.NullValue = "";
            this.tableColumnFirstRowContent.ShowHeaderCheckBox = false;
            this.tableColumnFirstRowContent.SortOrder = System.Windows.Forms.SortOrder.None;
            this.tableColumnFirstRowContent.Visible = true;
            this.tableColumnFirstRowContent.Width = 220;
            // 
            // checkBoxDataRangeHasHeader
            // 
            this.checkBoxDataRangeHasHeader.AutoSize = true;
            this.checkBoxDataRangeHasHeader.Location = new System.Drawing.Point(18, 85);
            this.checkBoxDataRangeHasHeader.Name = "checkBoxDataRangeHasHeader";
            this.checkBoxDataRangeHasHeader.Size = new System.Drawing.Size(135, 19);
            this.checkBoxDataRangeHasHeader.TabIndex = 0;
            this.checkBoxDataRangeHasHeader.Text = " &My table has headers";
            this.checkBoxDataRangeHasHeader.UseDefaultStyle = true;
            this.checkBoxDataRangeHasHeader.CheckedChanged += new System.EventHandler(this.onCheckBoxDataRangeHasHeader_CheckedChanged);
            // 
            // wizardStepControl2
            // 
            this.wizardStepControl2.CaptionSuperToolTipImage = TooltipRes.split_table;
            this.wizardStepControl2.CaptionText = "Split tables by values in the selected columns";
            this.wizardStepControl2.CaptionToolTipVisible = true;
            this.wizardStepControl2.Location = new System.Drawing.Point(18, 17);
            this.wizardStepControl2.Name = "wizardStepControl2";
            this.wizardStepControl2.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.wizardStepControl2.Size = new System.Drawing.Size(539, 28);
            this.wizardStepControl2.StepText = "Step 2 of 5:";
            this.wizardStepControl2.TabIndex = 14;
            this.wizardStepControl2.Text = null;
            // 
            // tabPageAction
            // 
            this.tabPageAction.Controls.Add(this.radioMultipleWB);
            this.tabPageAction.Controls.Add(this.radioNewWB);
            this.tabPageAction.Controls.Add(this.radioCurrentWB);
            this.tabPageAction.Controls.Add(this.wizardStepControl3);
            this.tabPageAction.Controls.Add(this.labelActionSplitTo);
            this.tabPageAction.Controls.Add(this.textBoxSaveTo);
            this.tabPageAction.Controls.Add(this.labelActionSaveTo);
            this.tabPageAction.Location = new System.Drawing.Point(0, -1);
            this.tabPageAction.Name = "tabPageAction";
            this.tabPageAction.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.tabPageAction.Size = new System.Drawing.Size(604, 438);
            this.tabPageAction.TabIndex = 0;
            this.tabPageAction.TabStop = true;
            this.tabPageAction.Text = "xtraTabPage1";
            this.tabPageAction.Paint += new System.Windows.Forms.PaintEventHandler(this.onTabPageAction_Paint);
            // 
            // radioMultipleWB
            // 
            this.radioMultipleWB.AutoSize = true;
            this.radioMultipleWB.Location = new System.Drawing.Point(253, 159);
            this.radioMultipleWB.Name = "radioMultipleWB";
            this.radioMultipleWB.Size = new System.Drawing.Size(84, 19);
            this.radioMultipleWB.TabIndex = 2;
            this.radioMultipleWB.TabStop = true;
            this.radioMultipleWB.Text = "Multiple wb";
            this.radioMultipleWB.UseDefaultStyle = true;
            this.radioMultipleWB.UseVisualStyleBackColor = true;
            this.radioMultipleWB.CheckedChanged += new System.EventHandler(this.onRadio_CheckedChanged);
            // 
            // radioNewWB
            // 
            this.radioNewWB.AutoSize = true;
            this.radioNewWB.Location = new System.Drawing.Point(253, 127);
            this.radioNewWB.Name = "radioNewWB";
            this.radioNewWB.Size = new System.Drawing.Size(64, 19);
            this.radioNewWB.TabIndex = 1;
            this.radioNewWB.TabStop = true;
            this.radioNewWB.Text = "New wb";
            this.radioNewWB.UseDefaultStyle = true;
            this.radioNewWB.UseVisualStyleBackColor = true;
            this.radioNewWB.CheckedChanged += new System.EventHandler(this.onRadio_CheckedChanged);
            // 
            // radioCurrentWB
            // 
            this.radioCurrentWB.AutoSize = true;
            this.radioCurrentWB.Checked = true;
            this.radioCurrentWB.Location = new System.Drawing.Point(253, 95);
            this.radioCurrentWB.Name = "radioCurrentWB";
            this.radioCurrentWB.Size = new System.Drawing.Size(80, 19);
            this.radioCurrentWB.TabIndex = 0;
            this.radioCurrentWB.TabStop = true;
            this.radioCurrentWB.Text = "Current wb";
            this.radioCurrentWB.UseDefaultStyle = true;
            this.radioCurrentWB.UseVisualStyleBackColor = true;
            this.radioCurrentWB.CheckedChanged += new System.EventHandler(this.onRadio_CheckedChanged);
            // 
            // wizardStepControl3
            // 
            this.wizardStepControl3.CaptionText = "Select destination for the resulting tables";
            this.wizardStepControl3.CaptionToolTipVisible = false;
            this.wizardStepControl3.Location = new System.Drawing.Point(18, 17);
            this.wizardStepControl3.Name = "wizardStepControl3";
            this.wizardStepControl3.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.wizardStepControl3.Size = new System.Drawing.Size(538, 28);
            this.wizardStepControl3.StepText = "Step 3 of 5:";
            this.wizardStepControl3.TabIndex = 33;
            this.wizardStepControl3.Text = null;
            // 
            // labelActionSplitTo
            // 
            this.labelActionSplitTo.AutoSize = true;
            this.labelActionSplitTo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelActionSplitTo.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelActionSplitTo.Location = new System.Drawing.Point(18, 97);
            this.labelActionSplitTo.Name = "labelActionSplitTo";
            this.labelActionSplitTo.Size = new System.Drawing.Size(223, 15);
            this.labelActionSplitTo.TabIndex = 31;
            this.labelActionSplitTo.Text = "Select destination for separate worksheets:";
            // 
            // textBoxSaveTo
            // 
            this.textBoxSaveTo.AllowOnlyNumbers = false;
            this.textBoxSaveTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSaveTo.AutoResetErrorMode = true;
            this.textBoxSaveTo.Buttons.Add(this.buttonBrowse);
            this.textBoxSaveTo.Controls.Add(this.buttonBrowse);
            this.textBoxSaveTo.Enabled = false;
            this.textBoxSaveTo.ErrorMode = AddinExpress.AddIns.AdxControls.TextBoxErrorMode.None;
            this.textBoxSaveTo.Location = new System.Drawing.Point(331, 188);
            this.textBoxSaveTo.MaxLength = 32767;
            this.textBoxSaveTo.Multiline = false;
            this.textBoxSaveTo.Name = "textBoxSaveTo";
            this.textBoxSaveTo.PasswordChar = '\0';
            this.textBoxSaveTo.Placeholder = null;
            this.textBoxSaveTo.ReadOnly = false;
            this.textBoxSaveTo.ShowButtonsOnlyFocused = false;
            this.textBoxSaveTo.Size = new System.Drawing.Size(211, 24);
            this.textBoxSaveTo.TabIndex = 3;
            this.textBoxSaveTo.UseDefaultStyle = true;
            this.textBoxSaveTo.TextChanging += new AddinExpress.AddIns.AdxControls.TextChangingEventHandler(this.onTextBoxSaveTo_TextChanging);
            this.textBoxSaveTo.Enter += new System.EventHandler(this.onTextBoxSaveTo_Enter);
            this.textBoxSaveTo.Leave += new System.EventHandler(this.onTextBoxSaveTo_Leave);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Badge = -1;
            this.buttonBrowse.ButtonType = AddinExpress.AddIns.AdxControls.ButtonType.Edit;
            this.buttonBrowse.Image = null;
            this.buttonBrowse.Location = new System.Drawing.Point(188, 1);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(22, 22);
            this.buttonBrowse.TabIndex = 0;
            this.buttonBrowse.Text = null;
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.WithArrow = false;
            // 
            // labelActionSaveTo
            // 
            this.labelActionSaveTo.AutoSize = true;
            this.labelActionSaveTo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelActionSaveTo.Enabled = false;
            this.labelActionSaveTo.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelActionSaveTo.Location = new System.Drawing.Point(250, 192);
            this.labelActionSaveTo.Name = "labelActionSaveTo";
            this.labelActionSaveTo.Size = new System.Drawing.Size(75, 15);
            this.labelActionSaveTo.TabIndex = 28;
            this.labelActionSaveTo.Text = "Save to folder:";
            // 
            // tabPageAdditionalOptions
            // 
            this.tabPageAdditionalOptions.Controls.Add(this.radioNumber);
            this.tabPageAdditionalOptions.Controls.Add(this.radioKeyValues);
            this.tabPageAdditionalOptions.Controls.Add(this.wizardStepControl4);
            this.tabPageAdditionalOptions.Controls.Add(this.labelHeaderAndFormatting);
            this.tabPageAdditionalOptions.Controls.Add(this.checkBoxCopyFormats);
            this.tabPageAdditionalOptions.Controls.Add(this.labelAddText);
            this.tabPageAdditionalOptions.Controls.Add(this.textBoxActionHeader);
            this.tabPageAdditionalOptions.Controls.Add(this.checkBoxActionCopyHeader);
            this.tabPageAdditionalOptions.Controls.Add(this.textBoxActionEnd);
            this.tabPageAdditionalOptions.Controls.Add(this.textBoxActionBegin);
            this.tabPageAdditionalOptions.Controls.Add(this.checkBoxActionEnd);
            this.tabPageAdditionalOptions.Controls.Add(this.checkBoxActionBegin);
            this.tabPageAdditionalOptions.Controls.Add(this.labelActionSaveName);
            this.tabPageAdditionalOptions.Location = new System.Drawing.Point(0, -1);
            this.tabPageAdditionalOptions.Name = "tabPageAdditionalOptions";
            this.tabPageAdditionalOptions.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.tabPageAdditionalOptions.Size = new System.Drawing.Size(604, 438);
            this.tabPageAdditionalOptions.TabIndex = 3;
            this.tabPageAdditionalOptions.TabStop = true;
            this.tabPageAdditionalOptions.Text = null;
            this.tabPageAdditionalOptions.Paint += new System.Windows.Forms.PaintEventHandler(this.onTabPageAdditionalOptions_Paint);
            // 
            // radioNumber
            // 
            this.radioNumber.AutoSize = true;
            this.radioNumber.Location = new System.Drawing.Point(149, 121);
            this.radioNumber.Name = "radioNumber";
            this.radioNumber.Size = new System.Drawing.Size(70, 19);
            this.radioNumber.TabIndex = 40;
            this.radioNumber.TabStop = true;
            this.radioNumber.Text = "Number*";
            this.radioNumber.UseDefaultStyle = true;
            this.radioNumber.UseVisualStyleBackColor = true;
            // 
            // radioKeyValues
            // 
            this.radioKeyValues.AutoSize = true;
            this.radioKeyValues.Checked = true;
            this.radioKeyValues.Location = new System.Drawing.Point(149, 95);
            this.radioKeyValues.Name = "radioKeyValues";
            this.radioKeyValues.Size = new System.Drawing.Size(81, 19);
            this.radioKeyValues.TabIndex = 39;
            this.radioKeyValues.TabStop = true;
            this.radioKeyValues.Text = "Key values*";
            this.radioKeyValues.UseDefaultStyle = true;
            this.radioKeyValues.UseVisualStyleBackColor = true;
            // 
            // wizardStepControl4
            // 
            this.wizardStepControl4.CaptionText = "Choose additional options";
            this.wizardStepControl4.CaptionToolTipVisible = false;
            this.wizardStepControl4.Location = new System.Drawing.Point(18, 17);
            this.wizardStepControl4.Name = "wizardStepControl4";
            this.wizardStepControl4.PanelType = AddinExpress.AddIns.AdxControls.PanelType.Content;
            this.wizardStepControl4.Size = new System.Drawing.Size(538, 28);
            this.wizardStepControl4.StepText = "Step 4 of 5:";
            this.wizardStepControl4.TabIndex = 38;
            this.wizardStepControl4.Text = null;
            // 
            // labelHeaderAndFormatting
            // 
            this.labelHeaderAndFormatting.AutoSize = true;
            this.labelHeaderAndFormatting.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelHeaderAndFormatting.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelHeaderAndFormatting.Location = new System.Drawing.Point(19, 258);
            this.labelHeaderAndFormatting.Name = "labelHeaderAndFormatting";
            this.labelHeaderAndFormatting.Size = new System.Drawing.Size(124, 15);
            this.labelHeaderAndFormatting.TabIndex = 36;
            this.labelHeaderAndFormatting.Text = "Header and formatting:";
            // 
            // checkBoxCopyFormats
            // 
            this.checkBoxCopyFormats.AutoSize = true;
            this.checkBoxCopyFormats.Location = new System.Drawing.Point(149, 286);
            this.checkBoxCopyFormats.Name = "checkBoxCopyFormats";
            this.checkBoxCopyFormats.Size = new System.Drawing.Size(131, 19);
            this.checkBoxCopyFormats.TabIndex = 7;
            this.checkBoxCopyFormats.Text = "Preserve formatting  ";
            this.checkBoxCopyFormats.UseDefaultStyle = true;
            this.checkBoxCopyFormats.CheckedChanged += new System.EventHandler(this.onCheckBoxCopyFormats_CheckedChanged);
            // 
            // labelAddText
            // 
            this.labelAddText.AutoSize = true;
            this.labelAddText.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelAddText.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelAddText.Location = new System.Drawing.Point(19, 168);
            this.labelAddText.Name = "labelAddText";
            this.labelAddText.Size = new System.Drawing.Size(114, 15);
            this.labelAddText.TabIndex = 34;
            this.labelAddText.Text = "Add text to the name:";
            // 
            // textBoxActionHeader
            // 
            this.textBoxActionHeader.AllowOnlyNumbers = false;
            this.textBoxActionHeader.AutoResetErrorMode = true;
            this.textBoxActionHeader.CheckRangeAddress = false;
            this.textBoxActionHeader.Enabled = false;
            this.textBoxActionHeader.EnableEvents = true;
            this.textBoxActionHeader.ErrorFrame = false;
            this.textBoxActionHeader.ErrorMode = AddinExpress.AddIns.AdxControls.TextBoxErrorMode.None;
            this.textBoxActionHeader.Location = new System.Drawing.Point(242, 254);
            this.textBoxActionHeader.MaxLength = 32767;
            this.textBoxActionHeader.Multiline = false;
            this.textBoxActionHeader.Name = "textBoxActionHeader";
            this.textBoxActionHeader.PasswordChar = '\0';
            this.textBoxActionHeader.Placeholder = null;
            this.textBoxActionHeader.RangeAddress = "";
            this.textBoxActionHeader.ReadOnly = false;
            this.textBoxActionHeader.SelectRange = false;
            this.textBoxActionHeader.ShowButtonsOnlyFocused = false;
            this.textBoxActionHeader.Size = new System.Drawing.Size(314, 24);
            this.textBoxActionHeader.TabIndex = 6;
            this.textBoxActionHeader.UseDefaultStyle = true;
            this.textBoxActionHeader.ButtonClick += new System.EventHandler(this.onTextBoxRange_ButtonClick);
            this.textBoxActionHeader.EnabledChanged += new System.EventHandler(this.onTextBoxActionHeader_EnabledChanged);
            // 
            // checkBoxActionCopyHeader
            // 
            this.checkBoxActionCopyHeader.AutoSize = true;
            this.checkBoxActionCopyHeader.Location = new System.Drawing.Point(149, 256);
            this.checkBoxActionCopyHeader.Name = "checkBoxActionCopyHeader";
            this.checkBoxActionCopyHeader.Size = new System.Drawing.Size(91, 19);
            this.checkBoxActionCopyHeader.TabIndex = 5;
            this.checkBoxActionCopyHeader.Text = "Copy header:";
            this.checkBoxActionCopyHeader.UseDefaultStyle = true;
            this.checkBoxActionCopyHeader.CheckedChanged += new System.EventHandler(this.onCheckBoxActionCopyHeader_CheckedChanged);
            // 
            // textBoxActionEnd
            // 
            this.textBoxActionEnd.AllowOnlyNumbers = false;
            this.textBoxActionEnd.AutoResetErrorMode = true;
            this.textBoxActionEnd.Enabled = false;
            this.textBoxActionEnd.ErrorMode = AddinExpress.AddIns.AdxControls.TextBoxErrorMode.None;
            this.textBoxActionEnd.Location = new System.Drawing.Point(242, 200);
            this.textBoxActionEnd.MaxLength = 32767;
            this.textBoxActionEnd.Multiline = false;
            this.textBoxActionEnd.Name = "textBoxActionEnd";
            this.textBoxActionEnd.PasswordChar = '\0';
            this.textBoxActionEnd.Placeholder = null;
            this.textBoxActionEnd.ReadOnly = false;
            this.textBoxActionEnd.ShowButtonsOnlyFocused = false;
            this.textBoxActionEnd.Size = new System.Drawing.Size(314, 24);
            this.textBoxActionEnd.TabIndex = 4;
            this.textBoxActionEnd.UseDefaultStyle = true;
            this.textBoxActionEnd.TextChanging += new AddinExpress.AddIns.AdxControls.TextChangingEventHandler(this.onTextBoxActionEnd_TextChanging);
            this.textBoxActionEnd.TextChanged += new System.EventHandler(this.onTextBoxActionEnd_TextChanged);
            // 
            // textBoxActionBegin
            // 
            this.textBoxActionBegin.AllowOnlyNumbers = false;
            this.textBoxActionBegin.AutoResetErrorMode = true;
            this.textBoxActionBegin.Enabled = false;
            this.textBoxActionBegin.ErrorMode = AddinExpress.AddIns.AdxControls.TextBoxErrorMode.None;
            this.textBoxActionBegin.Location = new System.Drawing.Point(242, 164);
            this.textBoxActionBegin.MaxLength = 32767;
            this.textBoxActionBegin.Multiline = false;
            this.textBoxActionBegin.Name = "textBoxActionBegin";
            this.textBoxActionBegin.PasswordChar = '\0';
            this.textBoxActionBegin.Placeholder = null;
            this.textBoxActionBegin.ReadOnly = false;
            this.textBoxActionBegin.ShowButtonsOnlyFocused = false;
            this.textBoxActionBegin.Size = new System.Drawing.Size(314, 24);
            this.textBoxActionBegin.TabIndex = 2;
            this.textBoxActionBegin.UseDefaultStyle = true;
            this.textBoxActionBegin.TextChanging += new AddinExpress.AddIns.AdxControls.TextChangingEventHandler(this.onTextBoxActionEnd_TextChanging);
            // 
            // checkBoxActionEnd
            // 
            this.checkBoxActionEnd.AutoSize = true;
            this.checkBoxActionEnd.Location = new System.Drawing.Point(149, 202);
            this.checkBoxActionEnd.Name = "checkBoxActionEnd";
            this.checkBoxActionEnd.Size = new System.Drawing.Size(83, 19);
            this.checkBoxActionEnd.TabIndex = 3;
            this.checkBoxActionEnd.Text = "After name:";
            this.checkBoxActionEnd.UseDefaultStyle = true;
            this.checkBoxActionEnd.CheckedChanged += new System.EventHandler(this.onCheckBoxActionEnd_CheckedChanged);
            // 
            // checkBoxActionBegin
            // 
            this.checkBoxActionBegin.AutoSize = true;
            this.checkBoxActionBegin.Location = new System.Drawing.Point(149, 166);
            this.checkBoxActionBegin.Name = "checkBoxActionBegin";
            this.checkBoxActionBegin.Size = new System.Drawing.Size(91, 19);
            this.checkBoxActionBegin.TabIndex = 1;
            this.checkBoxActionBegin.Text = "Before name:";
            this.checkBoxActionBegin.UseDefaultStyle = true;
            this.checkBoxActionBegin.CheckStateChanged += new System.EventHandler(this.onCheckBoxActionBegin_CheckStateChanged);
            // 
            // labelActionSaveName
            // 
            this.labelActionSaveName.AutoSize = true;
            this.labelActionSaveName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelActionSaveName.LabelType = AddinExpress.AddIns.AdxControls.LabelType.Regular;
            this.labelActionSaveName.Location = new System.Drawing.Point(19, 97);
            this.labelActionSaveName.Name = "labelActionSaveName";
            this.labelActionSaveName.Size = new System.Drawing.Size(123, 15);
            this.labelActionSaveName.TabIndex = 33;
            this.labelActionSaveName.Text = "Name worksheets with:";
            // 
            // panelBottom
            // 
            this.panelBottom.AdditionalLeftIndent = 0;
            this.panelBottom.AutoCheckThreatInfo = true;
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.panelBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelBottom.Controls.Add(this.buttonBack);
            this.panelBottom.Controls.Add(this.buttonStop);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonNext);
            this.panelBottom.Controls.Add(this.buttonFinish);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 437);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.NeverShowActivateButton = false;
            this.panelBottom.ShowAboutButton = true;
            this.panelBottom.ShowActivateButton = false;
            this.panelBottom.ShowBarMenu = true;
            this.panelBottom.ShowCollectionHelp = false;
            this.panelBottom.ShowHelpButton = true;
            this.panelBottom.ShowHomeButton = false;
            this.panelBottom.ShowLogoButton = false;
            this.panelBottom.ShowNoticeButton = false;
            this.panelBottom.ShowOptionsButton = false;
            this.panelBottom.ShowSupportButton = true;
            this.panelBottom.Size = new System.Drawing.Size(604, 50);
            this.panelBottom.TabIndex = 1;
            this.panelBottom.ThreadInfoProperties = null;
            this.panelBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.onPanelBottom_Paint);
            // 
            // selectRangeDialog
            // 
            this.selectRangeDialog.AutoExpandRange = true;
            this.selectRangeDialog.ExcludeBoundingBlankCells = true;
            this.selectRangeDialog.ExcludeFilteredHeader = false;
            this.selectRangeDialog.ExcludeHeaderRow = true;
            this.selectRangeDialog.HideActiveForm = true;
            this.selectRangeDialog.IncludeListObjectHeaderRow = true;
            this.selectRangeDialog.Prompt = "Select a table with the header row";
            this.selectRangeDialog.Title = "";
            // 
            // swwWizard
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(604, 487);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "swwWizard";
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Split Table";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.on_FormClosed);
            this.Shown += new System.EventHandler(this.on_Shown);
            this.tabPageFinish.ResumeLayout(false);
            this.tabPageFinish.PerformLayout();
            this.panelCurrentSettings.ResumeLayout(false);
            this.panelCurrentSettings.PerformLayout();
            this.tabPageSelectTable.ResumeLayout(false);
            this.tabPageSelectTable.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageKeyColumns.ResumeLayout(false);
            this.tabPageKeyColumns.PerformLayout();
            this.tabPageAction.ResumeLayout(false);
            this.tabPageAction.PerformLayout();
            this.textBoxSaveTo.ResumeLayout(false);
            this.textBoxSaveTo.PerformLayout();
            this.tabPageAdditionalOptions.ResumeLayout(false);
            this.tabPageAdditionalOptions.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
