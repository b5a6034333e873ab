/*
 * Wraps one StoWThreadClass object, which is created and given two strings in the constructor, and
 * exposes its numbered properties as two flags, a day count and two strings. If creation or setup
 * throws, an error box is shown and the field stays null, so the flag and day getters fall back to
 * false and 0. The same object, along with a support mailto link built from Excel and Windows
 * details, is passed through RegistratorInfo to the about and trial dialogs. Dispose calls Method3
 * and then releases the object through adxUtils.ReleaseComObject.
 */
using System;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.AddIns;
using AddinExpress.AddIns.Templates;

namespace AddinExpress.AddIns.xlSplitTableWizard
{
	using Application = AddinExpress.AddIns.XL.adxExcelUtils.Application;

	internal class AdxThreadInfo : IDisposable
	{
		private AdxStoWThread.StoWThreadClass appObject = null;
		
		internal AdxStoWThread.StoWThreadClass AppObject
		{
			get
			{ 
				return appObject;
			}
		}

		internal string InfRec
		{
			get
			{ 
				// Property5 is read by name through late binding, so a missing property fails only
				// at run time. With appObject null, GetType throws instead of returning a default.
				return (string)appObject.GetType().InvokeMember("Property5", 
					System.Reflection.BindingFlags.GetProperty, null, appObject, null); 
			}
		}

		internal string DataPtr
		{
			get
			{ 
				return (string)appObject.GetType().InvokeMember("Property6", 
					System.Reflection.BindingFlags.GetProperty, null, appObject, null); 
			}
		}
		
		internal bool ActivatedVersion
		{
			get
			{ 
				// The short-circuit keeps Property4 from being read when construction failed.
				return (appObject != null) && appObject.Property4;
			}
		}
		
		internal bool RegisteredVersion
		{
			get
			{ 
				return (appObject != null) && appObject.Property3; 
			}
		}

		internal int TrialDays
		{
			get
			{ 
				// Returns 0 when the object could not be created, and callers cannot tell this
				// apart from Property7 being 0.
				return (appObject != null) ? appObject.Property7 : 0; 
			}
		}

		#region constructor/destructor

		internal AdxThreadInfo()
		{
			try
			{
				this.appObject = new AdxStoWThread.StoWThreadClass();

				if (this.appObject != null)
				{
					// Method1 runs inside the try, so if it fails the outcome is the same as a
					// failed constructor: appObject ends up null.
					this.appObject.Method1("Add-in Express\\Split Table Wizard for Microsoft Excel", "ESTW2");
				}
			}
			catch
			{
				MessageBox.Show(Consts.msgAdxThreadError, "Split Table Wizard for Microsoft Excel", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				// Clearing the field after a failed Method1 keeps Dispose from calling Method3 on
				// an object whose setup threw.
				this.appObject = null;
			}
		}

		/// <summary>
		/// The callers pass the product's licence properties; the licence object is created as
		/// above.
		/// </summary>
		internal AdxThreadInfo(AdxThreadInfoProperties properties) : this()
		{
		}
		#endregion

		void IDisposable.Dispose()
		{
			if (this.appObject != null)
			{
				// Method3 is called before the release, while the reference is still usable.
				this.appObject.Method3();
				AddinExpress.AddIns.Common.adxUtils.ReleaseComObject(this.appObject);
			}
		}

		#region implementation support methods
		internal string GenerateSupportMail()
		{
			// When ShowProductVersion is empty, the name falls back to a fixed string without a
			// version.
			string ProductFullName = (Consts.ShowProductVersion.Length > 0) 
				? string.Format("{0} ({1})", "Split Table Wizard for Microsoft Excel", Consts.ShowProductVersion)
				: "IxneNex.com Split Table Wizard for Microsoft Excel";
			string retVal = string.Empty;
			// Read once so the subject and the body carry the same RegSuffixes entry, which is
			// indexed by this bool.
			bool activ = this.ActivatedVersion;
			// The subject is the name, the add-in version with its suffix, and the Excel version.
			// The body adds the Excel name, bitness, service pack, Excel culture, OS version and
			// user default locale. If the install and UI language IDs differ, "MUI Pack " is
			// inserted before "Locale - ". Both parts are escaped with Uri.EscapeUriString.
			retVal = string.Format("mailto:{0}?subject={1}&body={2}",
				"support@vendor.example",
				Uri.EscapeUriString(string.Format("{0} version {1}/{2}", 
				ProductFullName, 
				(Consts.ProductVersion.ToString() + Consts.RegSuffixes[activ]),
                Application.ProductVersion)),
				Uri.EscapeUriString(string.Format("{0} ({1})\n{2}{3} ({4}) {5}, {6}Locale - {7}\n{8}, User locale - {9}",
                ProductFullName,
                (Consts.ProductVersion.ToString() + Consts.RegSuffixes[activ]),
                Application.ProductName,
                Application.Is64bit ? " 64-bit" : string.Empty,
                Application.ProductVersion,
                Application.ProductServicePack,
                (Application.excelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDInstall)
                != Application.excelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI))
                ? "MUI Pack " : string.Empty,
                Application.excelCulture.EnglishName,
                System.Environment.OSVersion.VersionString,
                new System.Globalization.CultureInfo(AddinExpress.AddIns.Common.Windows.WinAPI.GetUserDefaultLCID()).EnglishName))
				);
			return retVal;
		}
        #endregion
        
        #region ShowAboutForm methods
        internal DialogResult ShowAboutForm(bool firstStartCollection)
		{
			return ShowAboutForm(firstStartCollection, null);
		}
		
		internal DialogResult ShowAboutForm(bool firstStartCollection, Control centerInControl)
		{
			// The about dialog receives the product version string in the slot where ShowTrialForm
			// passes ProductUninstallCode.
			RegistratorInfo regInfo = new RegistratorInfo("IxneNex.com Split Table Wizard for Microsoft Excel", GenerateSupportMail(),
				"http://www.vendor.example/split-table-excel/index.php?r1=visitsite&r2=xl-split-table-wizard&r3=about",
				"http://www.vendor.example/purchase/index.php?r1=purchase&r2=xl-split-table-wizard&r3=about", 
				Consts.ProductVersion.ToString(), Consts.ProductHelpFilePath, appObject, null);
			aboutForm af = null;
			if (centerInControl != null)
			{
				af = new aboutForm(regInfo, centerInControl);
			}
			else
			{
				af = new aboutForm(regInfo);
			}
			
			// ShowDialog blocks until the form closes, and the result is kept before disposing
			// because a form shown modally is not disposed when it closes.
			DialogResult dr = af.ShowDialog();
			if(af != null)
			{
				af.Dispose();
				af = null;
			}
			return dr;
		}
        #endregion
        
        #region ShowTrialForm methods
        internal DialogResult ShowTrialForm()
		{
			// Same link data as the about box, but with ProductUninstallCode and the shared
			// appObject, which may be null.
			RegistratorInfo regInfo = new RegistratorInfo("IxneNex.com Split Table Wizard for Microsoft Excel", GenerateSupportMail(),
				"http://www.vendor.example/split-table-excel/index.php?r1=visitsite&r2=xl-split-table-wizard&r3=about",
				"http://www.vendor.example/purchase/index.php?r1=purchase&r2=xl-split-table-wizard&r3=about",
				Consts.ProductUninstallCode, Consts.ProductHelpFilePath, appObject, null);
			trialForm tf = new trialForm(regInfo);
			DialogResult dr = tf.ShowDialog();
			if(tf != null)
			{
				tf.Dispose();
				tf = null;
			}
			return dr;
		}
		#endregion
	}
}
