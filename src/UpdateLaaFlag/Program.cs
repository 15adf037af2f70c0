/*
 * Starts the tool by creating a TestStand engine, showing MainForm only when the engine reports
 * version 5.1 or later and otherwise a localized version error, then releasing the engine. Any
 * exception during startup or while the form runs is shown in a message box.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Utility;
using System.Runtime.InteropServices;

namespace UpdateLaaFlag
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Engine engine = new Engine();
                // Example: 5.0 fails this check, while 5.1 and 6.0 pass.
                if (engine.MajorVersion > 5 || (engine.MajorVersion == 5 && engine.MinorVersion >= 1))
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // Run blocks until the form closes, so the engine is released only after the
                    // dialog is done.
                    Application.Run(new MainForm(engine));
                }
                else
                {
                    string strCaption = "ERROR_CAPTION";
                    string strTSVer = "ERROR_TS_VER";

                    object values = null;
                    //get the caption
                    strCaption = engine.GetResourceString(MainForm.ResourceStringSectionName, strCaption, strCaption, out values);
                    //get the  text
                    strTSVer = engine.GetResourceString(MainForm.ResourceStringSectionName, strTSVer, strTSVer, out values);

                    //display the message
                    MessageBox.Show(strTSVer, strCaption);
                }
                // Dropping the reference before the forced collection lets the engine's COM object
                // be destroyed while the process is still running.
                engine = null;
                TSHelper.DoSynchronousGCForCOMObjectDestruction();
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // This one COM error code gets a message naming the TestStand version that must be
                // active; any other exception shows its own message.
                if (ex is COMException comExceptionObject && comExceptionObject.ErrorCode == -2147221164)
                {
                    message = string.Format("TestStand {0} must be the active version of TestStand to use UpdateLaaFlag.",
                        TestStand.CurrentVersionKey);
                }
                MessageBox.Show(message, "UpdateLaaFlag", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
