/*
 * Lets the user collect executable paths in a list view, shows whether each has the
 * large-address-aware bit set in its image file header characteristics, and sets or clears that
 * bit on the listed files when OK is pressed. Adding files reads each file's characteristics
 * through a native helper library. OK writes them through the same library, skipping rows whose
 * displayed status already matches the chosen operation, then reports failures and refreshes the
 * status column. Every user-visible string starts as a resource key and is swapped for localized
 * text through the TestStand engine, so Localize must run before any status text is shown or
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Utility;

namespace UpdateLaaFlag
{
    /// <summary>
    /// UpdateLaaFlag Main Form
    /// </summary>
    internal partial class MainForm : Form
    {
        /// <summary>
        /// Section of the engine's resource strings holding every key that this form and Program
        /// look up.
        /// </summary>
        internal const string ResourceStringSectionName = "UpdateLaaFlagDialog";
        /// <summary>
        /// Bit in the image file header's Characteristics field that marks an executable as large
        /// address aware; tested against the value GetCharacteristicsFlag fills in.
        /// </summary>
        private const int LargeAddressAwareFlagValue = 0x00000020; // src: https://docs.microsoft.com/en-us/windows/win32/api/winnt/ns-winnt-image_header_file

        /// <summary>
        /// Set once in the constructor and used for all resource lookups, the file dialog and help.
        /// </summary>
        private Engine mEngine;
        /// <summary>
        /// Native library that both NativeMethods entry points are imported from.
        /// </summary>
        private const string cTeFwkName = "TeFwk.dll";

        internal MainForm(Engine engine)
        {
            InitializeComponent();

            // Nothing is listed yet, so Remove, Remove All and OK start disabled; the add and
            // remove handlers turn them on and off as rows come and go.
            mRemoveButton.Enabled = false;
            mRemoveAllButton.Enabled = false;
            mOkButton.Enabled = false;
            mEngine = engine;
            // Localize reads mEngine, so it must run after the assignment above.
            this.Localize();
            // Selected after localizing, because Localize replaces the items; index 0 is the
            // enable entry, which mOkButton_Click treats as enable and any other index as disable.
            mOperationComboBox.SelectedIndex = 0;
            // Keeps selected rows highlighted when focus moves to a button such as Remove.
            mFilePathListView.HideSelection = false;
            mFilePathListView.ShowItemToolTips = true;
        }

        /// <summary>
        /// Localizes the different controls and columns with the respective string from the language pack.
        /// </summary>
        private void Localize()
        {
            // Each lookup below passes the control's current key text as both the lookup key and
            // the fallback value, so a missing resource leaves the key itself on screen.
            new Localizer(mEngine).LocalizeForm(this, ResourceStringSectionName, false);
            object values = null;

            mFilePathColumnHeader.Text = mEngine.GetResourceString(ResourceStringSectionName, mFilePathColumnHeader.Text,
                                                                   mFilePathColumnHeader.Text, out values);
            mStatusColumnHeader.Text = mEngine.GetResourceString(ResourceStringSectionName, mStatusColumnHeader.Text,
                                                                 mStatusColumnHeader.Text, out values);
            // Items are replaced by index, so the enable and disable entries must stay in the
            // order the designer added them.
            string operationComboBoxItemOneText = mOperationComboBox.Items[0] as string;
            mOperationComboBox.Items[0] = mEngine.GetResourceString(ResourceStringSectionName, operationComboBoxItemOneText,
                                                                    operationComboBoxItemOneText, out values);
            string operationComboBoxItemTwoText = mOperationComboBox.Items[1] as string;
            mOperationComboBox.Items[1] = mEngine.GetResourceString(ResourceStringSectionName, operationComboBoxItemTwoText,
                                                                    operationComboBoxItemTwoText, out values);
            // Rows added later carry these localized values and mOkButton_Click compares the
            // status column against them, so this lookup must happen before any row is added.
            EnabledStatus = mEngine.GetResourceString(ResourceStringSectionName, EnabledStatus, EnabledStatus, out values);
            DisabledStatus = mEngine.GetResourceString(ResourceStringSectionName, DisabledStatus, DisabledStatus, out values);
        }

        /// <summary>
        /// Handles the Click event of the cancel button.
        /// </summary>
        private void mCancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the Click event of the help button.
        /// </summary>
        private void mHelpButton_Click(object sender, EventArgs e)
        {
            this.DisplayHelp();
        }

        /// <summary>
        /// Handles the Click event of the Update button. Updates the large address flag of the selected executable file paths.
        /// </summary>
        private void mOkButton_Click(object sender, EventArgs e)
        {
            // Gathers paths that no longer exist or whose native update returned a negative
            // result.
            var failedPaths = new List<string>();
            bool add = mOperationComboBox.SelectedIndex == 0;
            using (new AutoWaitCursor())
            {
                foreach (ListViewItem item in mFilePathListView.Items)
                {
                    string filePath = item.Text;
                    // A file that has disappeared since it was added counts as failed without
                    // calling the native code.
                    if (File.Exists(filePath))
                    {
                        string fileLaaStatus = item.SubItems[1].Text;
                        // The native call happens only when the row's status differs from the
                        // target: enabling a row showing DisabledStatus calls UpdateLaaFlag(path,
                        // true), while a row already showing EnabledStatus is skipped and counted
                        // as success.
                        if ((add && fileLaaStatus != EnabledStatus || !add && fileLaaStatus != DisabledStatus)
                            && NativeMethods.UpdateLaaFlag(filePath, add) < 0)
                            failedPaths.Add(filePath);
                    }
                    else
                        failedPaths.Add(filePath);
                }
            }
            // All failures go into one message box; the localized description's %1 placeholder
            // becomes the failed paths, one per line.
            if (failedPaths.Count > 0)
            {
                string strCaption = "ERROR_CAPTION";
                string strFailedUpdate = "ERROR_UPDATE_FAILED_DESCRIPTION";
                object values = null;
                strCaption = mEngine.GetResourceString(ResourceStringSectionName, strCaption, strCaption, out values);
                strFailedUpdate = mEngine.GetResourceString(ResourceStringSectionName, strFailedUpdate, strFailedUpdate, out values);
                string failedFilesPath = "";
                foreach (string path in failedPaths)
                    failedFilesPath += path + "\r\n";
                strFailedUpdate = strFailedUpdate.Replace("%1", failedFilesPath);
                MessageBox.Show(strFailedUpdate, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The refresh runs even after failures; only rows whose Name is in failedPaths keep
            // their old status, which works because mAddButton_Click sets Name and Text to the
            // same path.
            using (new AutoWaitCursor())
            {
                string laaStatus = add ? EnabledStatus : DisabledStatus;
                foreach (ListViewItem item in mFilePathListView.Items)
                {
                    if (!failedPaths.Contains(item.Name))
                        item.SubItems[1].Text = laaStatus;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the Add Button. Prompts the user to select TestStand executable files. Adds the selected files along with their current large address aware flag setting.
        /// </summary>
        private void mAddButton_Click(object sender, EventArgs e)
        {
            string[] filenames, shortFilenames;
            var missingType = Type.Missing;

            object values = null;
            string fileDialogText = "OPEN_FILE_DIALOG_TEXT";
            fileDialogText = mEngine.GetResourceString(ResourceStringSectionName, fileDialogText, fileDialogText, out values);

            // The localized title and an executable filter are passed to the engine's file dialog;
            // the returned paths are processed only when it reports a selection.
            bool selected = mEngine.DisplayFileDialog(fileDialogText, "", "", out filenames, out shortFilenames,
                                          131, "exe", 0x1204, "Executable (*.exe)|*.exe||", missingType, ref missingType, ref missingType);
            if (selected)
            {
                var failedFilePaths = new List<string>();
                foreach (var filePath in shortFilenames)
                {
                    // The path is both the item text and its Name, the key ContainsKey checks, so
                    // a file already listed is skipped rather than added twice.
                    if (mFilePathListView.Items.ContainsKey(filePath))
                        continue;

                    var listViewItem = new ListViewItem(filePath);
                    listViewItem.Name = filePath;
                    listViewItem.ToolTipText = filePath;
                    uint fileCharacteristicsFlag = 0;
                    // A return of -1 means the characteristics could not be read; the path is
                    // reported and no row is added.
                    if (NativeMethods.GetCharacteristicsFlag(filePath, ref fileCharacteristicsFlag) != -1)
                    {
                        string laaStatus = DisabledStatus;
                        // Example: characteristics 0x0122 include bit 0x20, so the row shows
                        // EnabledStatus; 0x0102 does not, so it shows DisabledStatus.
                        if ((fileCharacteristicsFlag & LargeAddressAwareFlagValue) != 0)
                            laaStatus = EnabledStatus;
                        listViewItem.SubItems.Add(laaStatus);
                        mFilePathListView.Items.Add(listViewItem);
                    }
                    else
                    {
                        failedFilePaths.Add(filePath);
                    }
                }
                // Read failures are shown together in one box, with %1 replaced by the paths, one
                // per line.
                if (failedFilePaths.Count > 0)
                {
                    string strReadFile = "ERROR_READ_FAILED_DESCRIPTION";
                    string strCaption = "ERROR_CAPTION";
                    values = null;
                    strCaption = mEngine.GetResourceString(ResourceStringSectionName, strCaption, strCaption, out values);
                    strReadFile = mEngine.GetResourceString(ResourceStringSectionName, strReadFile, strReadFile, out values);
                    string failedFilesPath = "";
                    foreach (string path in failedFilePaths)
                        failedFilesPath += path + "\r\n";
                    strReadFile = strReadFile.Replace("%1", failedFilesPath);
                    MessageBox.Show(strReadFile, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Checked whether or not the dialog was confirmed; once any row exists, OK and Remove
            // All become usable, while Remove still follows the selection.
            if (mFilePathListView.Items.Count > 0)
            {
                mOkButton.Enabled = true;
                mRemoveAllButton.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the Click event of the Remove Button. Removes from the list the path and the status of the selected executable files.
        /// </summary>
        private void mRemoveButton_Click(object sender, EventArgs e)
        {
            RemoveSelectedItems();
        }

        /// <summary>
        /// Shared by the Remove button and the Delete key.
        /// </summary>
        private void RemoveSelectedItems()
        {
            foreach (ListViewItem listViewItem in mFilePathListView.SelectedItems)
                mFilePathListView.Items.Remove(listViewItem);
            // No row is selected after removal, so Remove is disabled; an empty list also disables
            // OK and Remove All, matching the constructor's starting state.
            mRemoveButton.Enabled = false;
            if (mFilePathListView.Items.Count == 0)
            {
                mRemoveAllButton.Enabled = false;
                mOkButton.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the executable file paths list.
        /// </summary>
        private void mFilePathListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove is usable only while at least one row is selected.
            if (mFilePathListView.SelectedItems.Count > 0)
                mRemoveButton.Enabled = true;
            else
                mRemoveButton.Enabled = false;
        }

        /// <summary>
        /// Handles the HelpRequested event of form window.
        /// </summary>
        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.DisplayHelp();
        }

        /// <summary>
        /// Raises the HelpRequested event for F1, which Mono does not turn into a help request as Windows does.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData != Keys.F1)
                return base.ProcessCmdKey(ref msg, keyData);
            // The help event gets the current mouse position, and returning true marks F1 as
            // handled so it is not processed further.
            OnHelpRequested(new HelpEventArgs(MousePosition));
            return true;
        }

        /// <summary>
        /// Displays the help topic.
        /// </summary>
        private void DisplayHelp()
        {
            // To display the help topic from the UpdateLaaFlag.chm: <ResourceFileHelp ID of topic>_IDH
            int helpTopic = Convert.ToInt32(TSHelpManager.HelpIDs.UR_UPDATE_LAA_DIALOG_IDH, CultureInfo.InvariantCulture);
            using (new AutoWaitCursor())
                TSHelpManager.DisplayHelpTopic(mEngine, helpTopic);
        }

        /// <summary>
        /// Both imports pass paths as ANSI strings with the cdecl convention, so these signatures
        /// must match the native exports exactly.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport(MainForm.cTeFwkName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int UpdateLaaFlag(string filePath, bool enableLaaFlag);

            [DllImport(MainForm.cTeFwkName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetCharacteristicsFlag(string filePath, ref uint characteristicsFlag);
        }

        /// <summary>
        /// Start as resource keys; Localize replaces them with the localized text that the status
        /// column shows and the OK handler compares.
        /// </summary>
        private static string EnabledStatus = "ENABLED_STATUS";
        private static string DisabledStatus = "DISABLED_STATUS";

        private void mFilePathListView_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete removes the selected rows; Ctrl+A selects every row, which raises
            // SelectedIndexChanged and so enables Remove; other keys are left unhandled for
            // default processing.
            if (e.KeyCode == Keys.Delete)
            {
                RemoveSelectedItems();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.A && e.Control)
            {
                // Select All the items

                foreach (ListViewItem item in mFilePathListView.Items)
                    item.Selected = true;

                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Clears every row and returns all three list-dependent buttons to the disabled state the
        /// constructor sets.
        /// </summary>
        private void mRemoveAllButton_Click(object sender, EventArgs e)
        {
            mFilePathListView.Items.Clear();
            mRemoveAllButton.Enabled = false;
            mRemoveButton.Enabled = false;
            mOkButton.Enabled = false;
        }
    }
}
