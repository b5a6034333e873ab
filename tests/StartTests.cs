/*
 * Checks how the add-in starts inside the host. Connecting builds the ribbon, and a click on its
 * button runs the start checks and then the licence gate. Workbook activation shows the licence
 * prompt once, and posted messages wait until they are dispatched. Registration writes the
 * add-in's registry key and unregistration removes it. With no licence, the gate shows its
 * no-trial message and opens no wizard.
 */
using System.Linq;
using System.Windows.Forms;
using AddinExpress.AddIns.xlSplitTableWizard;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using texts = AddinExpress.AddIns.Templates.Localization.messages;

namespace xlSplitTableWizard.Tests
{
    public class StartTests
    {
        static object[][] Table() => new[]
        {
            new object[] { "Region", "Amount" },
            new object[] { "North", 1 },
            new object[] { "South", 2 },
        };

        [Fact]
        public void ConnectBuildsTheRibbonAndAClickEndsAtTheLicenceGate()
        {
            using (var host = new Host(Table()))
            {
                // On this valid table the click passes the start checks and stops at the licence
                // message, leaving no wizard or form open.
                Assert.Equal("Split Table", host.Button.Caption);
                host.Button.PerformClick();
                Assert.Contains(host.Texts, t => t.Contains("no trial days are left"));
                Assert.Null(swwWizard.ActiveWizard);
                Assert.Empty(Application.OpenForms.Cast<Form>());
            }
        }

        [Fact]
        public void FirstWorkbookActivationShowsTheLicencePromptOnce()
        {
            using (var host = new Host(Table()))
            {
                var events = ((AddinExpress.AddIns.Common.IMainModule)host.Module).GetEvents();
                // Raised twice, yet the licence text is shown only once.
                events.RaiseWorkbookActivate(host.Excel.ActiveWorkbook);
                events.RaiseWorkbookActivate(host.Excel.ActiveWorkbook);
                Assert.Single(host.Texts, t => t.Contains("no trial days are left"));
            }
        }

        [Fact]
        public void MessagesSentBackReachTheManagerAfterTheCallReturns()
        {
            using (var host = new Host(Table()))
            {
                var manager = AddinManager.GetInstance();
                var source = host.Excel.ActiveWorkbook;
                var result = host.Excel.Workbooks.Add();
                source.Activate();
                manager.stResultMessage = "3 workbooks have been created.";
                manager.workbookNameToActivate = result.Name;
                // SendMessage only queues; nothing is shown until DispatchMessages handles both
                // messages and returns 2.
                host.Module.SendMessage((int)manager.uiUserMsg, System.IntPtr.Zero, System.IntPtr.Zero);
                host.Module.SendMessage((int)manager.uiUserMsgActivateWorkbook, System.IntPtr.Zero, System.IntPtr.Zero);
                Assert.Empty(host.Texts);
                Assert.Equal(2, host.Module.DispatchMessages());
                // The result message comes first, then a licence reminder, and the workbook named
                // in workbookNameToActivate becomes active.
                Assert.Equal("3 workbooks have been created.", host.Texts.First());
                Assert.Contains(host.Texts, t => t.Contains("buy a licence"));
                Assert.Same(result, host.Excel.ActiveWorkbook);
            }
        }

        [Fact]
        public void RegisterAndUnregisterRecordTheAddinForExcel()
        {
            string key = AddinExpress.MSO.ADXAddinModule.AddinsKey + "\\SplitTableExcel.AddinModule";
            // Registration writes the key under the current user with LoadBehavior 3, and
            // unregistration deletes the whole key.
            AddinModule.AddinRegister(typeof(AddinModule));
            using (var registered = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key))
                Assert.Equal(3, registered.GetValue("LoadBehavior"));
            AddinModule.AddinUnregister(typeof(AddinModule));
            Assert.Null(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key));
        }

        [Theory]
        [InlineData("no workbook")]
        [InlineData("not user control")]
        [InlineData("unknown version")]
        [InlineData("protected sheet")]
        [InlineData("marked as final")]
        [InlineData("two sheets selected")]
        [InlineData("shared workbook")]
        [InlineData("no current region")]
        public void EachStartCheckStopsTheRunWithItsWarning(string trip)
        {
            using (var host = new Host(Table()))
            {
                string expected = null;
                switch (trip)
                {
                    // Closing the only workbook leaves none active.
                    case "no workbook": host.Excel.ActiveWorkbook.Close(false); expected = texts.NoWorkbook; break;
                    case "not user control": host.Excel.UserControl = false; expected = texts.NotUserControl; break;
                    case "unknown version":
                        // The version is read when the module connects, so the host reconnects for
                        // the new value to count.
                        host.Excel.Version = "8.0";
                        host.Module.DisconnectFromHost();
                        host.Module.ConnectToHost(host.Excel);
                        expected = "does not support this version of Microsoft Excel";
                        break;
                    case "protected sheet": host.Sheet.Protect(); expected = texts.ProtectedSheet; break;
                    case "marked as final": host.Excel.ActiveWorkbook.Final = true; expected = texts.MarkedAsFinal; break;
                    case "two sheets selected":
                        var first = host.Sheet;
                        // Adding a sheet activates it, and Select(false) adds the first sheet to
                        // the selection, leaving two selected.
                        host.Excel.ActiveWorkbook.Worksheets.Add();
                        first.Select(false);
                        expected = "Several worksheets are selected";
                        break;
                    case "shared workbook":
                        // Saving with shared access makes the workbook shared.
                        host.Excel.ActiveWorkbook.SaveAs(System.IO.Path.GetTempFileName() + ".xlsx", AccessMode: Excel.XlSaveAsAccessMode.xlShared);
                        expected = texts.WarningCantProcessSharedWorkbookFormat1;
                        break;
                    // A selection that is not a range leaves no current region to expand.
                    case "no current region": host.Excel.ActiveWindow.Selection = new object(); expected = "Please select a valid range"; break;
                }
                // Messages from the setup are cleared, so only the click's messages are checked.
                AddinExpress.AddIns.Common.Messages.Shown.Clear();
                host.Button.PerformClick();
                Assert.Contains(host.Texts, t => t.Contains(expected));
                // Each check runs before the licence gate, since the gate's message never appears.
                Assert.DoesNotContain(host.Texts, t => t.Contains("no trial days are left"));
                Assert.Null(swwWizard.ActiveWizard);
            }
        }
    }
}
