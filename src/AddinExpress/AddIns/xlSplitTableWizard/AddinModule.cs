/*
 * Registers the COM add-in for Excel, builds its ribbon tab and Excel event component, and hands
 * itself to an AddinManager that does the wizard work. The constructor order matters: components
 * are created first, the localized caption next, and the manager last. After startup, a one-shot
 * flag shows an AdxThreadInfoCheck dialog on the first workbook activation.
 */
using AddinExpress.AddIns.Common;
using AddinExpress.AddIns.Common.Marketing;
using AddinExpress.AddIns.xlSplitTableWizard.Localization;
using AddinExpress.MSO;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.AddIns.xlSplitTableWizard {

	[ GuidAttribute("77013752-B289-4C83-81C7-58BB271F4953"),
	ProgId("SplitTableExcel.AddinModule")]
	public class AddinModule : ADXAddinModule, IMainModule {
		private AddinManager manager;
        private bool isBuyNowShouldBeShown = false;
        #region Add-in Express automatic code

        // Required by Add-in Express - do not modify
		// the methods within this region

		private ADXRibbonTab adxRibbonTab1;
        private ADXExcelAppEvents excelEvents;

        private IContainer components;

		public AddinModule()
		{
			// Visual styles are enabled before any form is created.
			System.Windows.Forms.Application.EnableVisualStyles();
			InitializeComponent();
            // Depends on adxRibbonTab1 created by InitializeComponent; the localized caption
            // replaces the default set there.
            applyLanguage();
			// The manager hooks this module's events in its constructor, so it is created only
			// after the module is set up.
			manager = new AddinManager(this);
			RegisterForAllUsers = false;
        }


        #region Localization
		private void applyLanguage()
        {
            this.adxRibbonTab1.Caption = Localization.ui.RibbonTab;
        }
        #endregion

		private void InitializeComponent()
		{
			components = new Container();
			this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(components);
            this.excelEvents = new AddinExpress.MSO.ADXExcelAppEvents(components);
			// adxRibbonTab1
			this.adxRibbonTab1.Caption = "Ixnenex Data";
			this.adxRibbonTab1.Id = "TabIxnenex";
            this.adxRibbonTab1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
            this.adxRibbonTab1.Shared = true;
            excelEvents.WorkbookActivate += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.excelEvents_WorkbookActivate);
            this.AddinName = "Ixnenex Split Table Wizard for Microsoft Excel";
			this.Namespace = "http://schemas.add-in-express.com/excel/customui";
			this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
			this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
			this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);
		}
        
		public override IContainer GetContainer()
		{
			// Lazily creates the container when none exists, so the ribbon controls AddinManager
			// creates always get one.
			if (components == null) components = new System.ComponentModel.Container();
			return components;
		}
		#endregion
		
		#region Add-in Express automatic code
		// Required by Add-in Express - do not modify
		// the methods within this region

		[ComRegisterFunction]
		public static void AddinRegister(System.Type t)
		{
			ADXAddinModule.ADXRegister(t);
		}

		[ComUnregisterFunction]
		public static void AddinUnregister(System.Type t)
		{
			ADXAddinModule.ADXUnregister(t);
		}

		public override void UninstallControls()
		{
			base.UninstallControls();
		}
		#endregion 

		
		public static AddinModule CurrentInstance
		{
			get
			{
				return ADXAddinModule.CurrentInstance as AddinModule;
			}
		}

		public Excel._Application ExcelApp
		{
			get
			{
				return this.HostApplication as Excel._Application;
			}
		}

		public ADXExcelAppEvents GetEvents()
		{
			return excelEvents;
		}

		public ADXAddinModule Instance
		{
			get
			{
				return this;
			}
		}

		private void CreateRibbon()
		{
			// The manager builds the group and button on the shared tab; with no manager, nothing
			// is added.
			if (this.manager != null)
				this.manager.GetRibbonTab(this.adxRibbonTab1);
		}

		private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
        {
            CreateRibbon();
        }
		private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            _ = this.ExcelApp.UserControl;
            // Armed after startup and consumed by excelEvents_WorkbookActivate.
            isBuyNowShouldBeShown = true;
		}

        private void excelEvents_WorkbookActivate(object sender, object hostObj)
        {
            if (isBuyNowShouldBeShown)
            {
                // Cleared before the dialog runs, so a workbook activation during it does not show
                // it again, and the dialog appears at most once per session.
                isBuyNowShouldBeShown = false;
                new AdxThreadInfoCheck(true).Execute(Consts.GetThreadInfoProperties(), AdxThreadInfoCheck.DialogueMode.BuyTrialActivate, DisplayModeParameters.Instance);
            }
        }
    }
}
