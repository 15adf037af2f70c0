/*
 * Exercises MainForm as a user would, through a ChoosingEngine whose file dialog returns the paths
 * a test sets, small PE images written to a temporary folder, and reflection on the form's private
 * control fields. xUnit builds a new MainFormTests for each test, so each test gets its own folder
 * and shown form, and Dispose removes both. CloseShownForm closes the modal windows the form opens
 * and reports which one appeared. Flag states are checked both in the list's second column and in
 * the Characteristics bytes on disk. Tests in the assembly run one at a time because ProgramTests
 * changes Engine's static fields and CloseShownForm closes whatever new form it finds.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateLaaFlag.Tests
{
    public class MainFormTests : IDisposable
    {
        // The stand-in Engine, whose file dialog answers with the paths a test chooses.
        private class ChoosingEngine : Engine
        {
            /// <summary>
            /// Set by Add before each click; both out arrays receive this same array, and the
            /// dialog always reports OK.
            /// </summary>
            public string[] ChosenPaths;

            public override bool DisplayFileDialog(string title, string openButtonText, string initialPath, out string[] selectedPaths,
                                                   out string[] shortPaths, int options, string defaultExtension, int win32Flags,
                                                   string filter, object filterIndex, ref object selectedFilterIndex, ref object directoryHistory)
            {
                selectedPaths = shortPaths = ChosenPaths;
                return true;
            }
        }

        /// <summary>
        /// The file header follows the 4-byte signature at 0x80: Machine (2), NumberOfSections (2),
        /// TimeDateStamp (4), PointerToSymbolTable (4), NumberOfSymbols (4) and
        /// SizeOfOptionalHeader (2) make 22 bytes before the 16-bit Characteristics field, which
        /// sits at 0x96.
        /// </summary>
        private const int CharacteristicsOffset = 0x80 + 22;
        /// <summary>
        /// A fresh random folder under the temp path for each test instance, deleted with its
        /// contents in Dispose.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ChoosingEngine mEngine = new ChoosingEngine();
        private readonly MainForm mForm;

        public MainFormTests()
        {
            Directory.CreateDirectory(mFolder);
            mForm = new MainForm(mEngine);
            // Showing the form creates the window handles that PressKey passes in its messages.
            mForm.Show();
        }

        public void Dispose()
        {
            mForm.Dispose();
            Directory.Delete(mFolder, true);
        }

        private T Control<T>(string name)
        {
            // Reads a private instance field of MainForm by name; a wrong name makes GetField
            // return null and the call throw, and a wrong T fails the cast.
            return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mForm);
        }

        private ListView List { get { return Control<ListView>("mFilePathListView"); } }

        private static void ReleaseKey(Control control, Keys keyData)
        {
            // Calls the protected OnKeyUp directly, which raises the KeyUp event without any
            // window message, so only KeyUp handlers see the key.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyEventArgs(keyData) });
        }

        // Presses the key in the control, as the message loop hands a key down on before it dispatches it.
        private static void PressKey(Control control, Keys key)
        {
            // 0x100 is WM_KEYDOWN with the key code as wParam; PreProcessMessage lets the form's
            // command and dialog key handling, such as its accept and cancel buttons, act on it.
            Message keyDown = Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            control.PreProcessMessage(ref keyDown);
        }

        // Writes a small PE image: DOS header with e_lfanew = 0x80, the "PE\0\0" signature there, then the file header.
        private string WritePeFile(string name, int characteristics)
        {
            // The array ends just after Characteristics: 0x80 bytes of DOS header, the 4-byte
            // signature, then 20 bytes of file header; every other field stays zero.
            var bytes = new byte[0x80 + 24];
            bytes[0] = (byte)'M';
            bytes[1] = (byte)'Z';
            // e_lfanew at 0x3C holds the offset of the PE signature; only its low byte is set, as
            // 0x80 fits in one.
            bytes[0x3C] = 0x80;
            bytes[0x80] = (byte)'P';
            bytes[0x81] = (byte)'E';
            // Stored little-endian: 0x0122 writes 0x22 and then 0x01.
            bytes[CharacteristicsOffset] = (byte)characteristics;
            bytes[CharacteristicsOffset + 1] = (byte)(characteristics >> 8);
            string path = Path.Combine(mFolder, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private static int Characteristics(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            // Shift binds tighter than |, so bytes 0x22 and 0x01 give back 0x0122.
            return bytes[CharacteristicsOffset] | bytes[CharacteristicsOffset + 1] << 8;
        }

        // Runs the action and closes the form that it shows, as a user would;
        // returns the form's caption, and a message box's text after it, or null when none was shown.
        internal static string CloseShownForm(Action action)
        {
            string shown = null;
            // Only windows the action opens after this snapshot count as new.
            var openBefore = Application.OpenForms.Cast<Form>().ToList();
            // The Windows Forms timer ticks on the UI thread only while messages are pumped, as
            // inside the modal loop of a dialog or message box the action opens; if the action
            // returns without one, no tick comes and the result stays null.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                        if (!openBefore.Contains(form))
                        {
                            // A form with a private msgbox_text field adds that text after its
                            // caption; other forms give only their caption.
                            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            shown = form.Text + (text == null ? "" : ": " + text.GetValue(form));
                            // Closing ends the modal loop; if the action then opens another
                            // window, a later tick overwrites shown, so the last window found
                            // wins.
                            form.Close();
                            return;
                        }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        private void Add(params string[] paths)
        {
            mEngine.ChosenPaths = paths;
            // The click runs the form's add handler, which gets the paths from the overridden
            // dialog.
            Control<Button>("mAddButton").PerformClick();
        }

        private string[] Statuses()
        {
            // The second column of each row, the flag state text, in list order.
            return List.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text).ToArray();
        }

        [Fact]
        public void ShowsTheResourceStrings()
        {
            Assert.Equal("Update Large Address Aware Flag", mForm.Text);
            Assert.Equal("Remove All", Control<Button>("mRemoveAllButton").Text);
            Assert.Equal("File Path", Control<ColumnHeader>("mFilePathColumnHeader").Text);
            Assert.Equal(new object[] { "Enable the Large Address Aware flag", "Disable the Large Address Aware flag" },
                         Control<ComboBox>("mOperationComboBox").Items.Cast<object>());
        }

        [Fact]
        public void AddListsEachFileWithItsFlag()
        {
            // 0x0122 differs from 0x0102 only in 0x0020, the Large Address Aware bit of
            // Characteristics.
            string enabled = WritePeFile("enabled.exe", 0x0122), disabled = WritePeFile("disabled.exe", 0x0102);
            Assert.False(Control<Button>("mOkButton").Enabled);

            // Null means no message box was shown, so both files were read.
            Assert.Null(CloseShownForm(() => Add(enabled, disabled)));

            Assert.Equal(new[] { enabled, disabled }, new[] { List.Items[0].Text, List.Items[1].Text });
            Assert.Equal(new[] { "Enabled", "Disabled" }, Statuses());
            Assert.True(Control<Button>("mOkButton").Enabled);
            Assert.True(Control<Button>("mRemoveAllButton").Enabled);
        }

        [Fact]
        public void AddSkipsListedPathsAndNamesFilesThatAreNoPeImage()
        {
            string listed = WritePeFile("listed.exe", 0x0102);
            string text = Path.Combine(mFolder, "text.exe");
            // Starts with MZ like a DOS header but holds no PE signature; the text runs past 0x40
            // bytes, so the e_lfanew field at 0x3C is present to be read.
            File.WriteAllText(text, "MZ but no PE header follows this line of text, which is long enough to hold e_lfanew.");
            Add(listed);

            // listed is already in the list and must not be added twice; text must be reported as
            // unreadable.
            string shown = CloseShownForm(() => Add(listed, text));

            Assert.Equal(listed, Assert.Single(List.Items.Cast<ListViewItem>()).Text);
            Assert.StartsWith("Error: These files could not be read", shown);
            // The caption is Error, and the text ends with each unreadable path followed by CRLF.
            Assert.EndsWith(text + "\r\n", shown);
        }

        [Fact]
        public void UpdateSetsAndClearsTheFlagOnDisk()
        {
            string enabled = WritePeFile("enabled.exe", 0x0122), disabled = WritePeFile("disabled.exe", 0x0102);
            Add(enabled, disabled);

            // Enter in the list presses OK.
            Assert.Null(CloseShownForm(() => PressKey(List, Keys.Enter)));
            // Updating leaves the dialog open; with no operation chosen the first one, enable,
            // applies, so disabled gains the bit.
            Assert.False(mForm.IsDisposed);
            Assert.Equal(0x0122, Characteristics(disabled));
            Assert.Equal(new[] { "Enabled", "Enabled" }, Statuses());

            // Index 1 is the disable entry, per the item order checked in ShowsTheResourceStrings.
            Control<ComboBox>("mOperationComboBox").SelectedIndex = 1;
            Assert.Null(CloseShownForm(() => Control<Button>("mOkButton").PerformClick()));
            Assert.Equal(0x0102, Characteristics(enabled));
            Assert.Equal(0x0102, Characteristics(disabled));
            Assert.Equal(new[] { "Disabled", "Disabled" }, Statuses());
        }

        [Fact]
        public void UpdateLeavesFilesAlreadyInTheChosenStateAndNamesFilesItCannotUpdate()
        {
            string enabled = WritePeFile("enabled.exe", 0x0122), disabled = WritePeFile("disabled.exe", 0x0102);
            string deleted = WritePeFile("deleted.exe", 0x0102), overwritten = WritePeFile("overwritten.exe", 0x0102);
            Add(enabled, disabled, deleted, overwritten);
            // These changes come after Add read the flags, so the list still shows enabled.exe as
            // Enabled and deleted.exe and overwritten.exe as Disabled.
            WritePeFile("enabled.exe", 0x0102);
            File.Delete(deleted);
            File.WriteAllText(overwritten, "no PE image any more");

            string shown = CloseShownForm(() => Control<Button>("mOkButton").PerformClick());

            // The two files that could not be written are named in list order, each followed by
            // CRLF.
            Assert.Equal("Error: The Large Address Aware flag could not be updated in these files:\n" + deleted + "\r\n" + overwritten + "\r\n", shown);
            // enabled.exe keeps 0x0102 on disk: it was skipped because the list showed it Enabled,
            // so the update goes by the listed state, not a fresh read.
            Assert.Equal(0x0102, Characteristics(enabled));
            Assert.Equal(0x0122, Characteristics(disabled));
            // Rows whose update failed keep their Disabled status.
            Assert.Equal(new[] { "Enabled", "Enabled", "Disabled", "Disabled" }, Statuses());
        }

        [Fact]
        public void RemoveDropsTheSelectedRowsAndRemoveAllEmptiesTheList()
        {
            Add(WritePeFile("a.exe", 0x0102), WritePeFile("b.exe", 0x0102), WritePeFile("c.exe", 0x0102));
            var remove = Control<Button>("mRemoveButton");
            // Remove is enabled only while rows are selected.
            Assert.False(remove.Enabled);

            List.Items[0].Selected = true;
            Assert.True(remove.Enabled);
            remove.PerformClick();
            Assert.Equal(2, List.Items.Count);
            Assert.False(remove.Enabled);

            // Ctrl+A and Delete act on key up, so ReleaseKey drives them.
            ReleaseKey(List, Keys.Control | Keys.A);
            Assert.Equal(2, List.SelectedItems.Count);
            ReleaseKey(List, Keys.Delete);
            Assert.Empty(List.Items);
            // Emptying the list disables OK and Remove All again.
            Assert.False(Control<Button>("mOkButton").Enabled);
            Assert.False(Control<Button>("mRemoveAllButton").Enabled);

            Add(WritePeFile("d.exe", 0x0102));
            Control<Button>("mRemoveAllButton").PerformClick();
            Assert.Empty(List.Items);
            Assert.False(Control<Button>("mOkButton").Enabled);
            Assert.False(Control<Button>("mRemoveAllButton").Enabled);
        }

        [Fact]
        public void HelpShowsTheDialogsTopic()
        {
            string topic = "Help topic " + (int)TSHelpManager.HelpIDs.UR_UPDATE_LAA_DIALOG_IDH;

            Assert.EndsWith(topic, CloseShownForm(() => Control<Button>("mHelpButton").PerformClick()));
            // F1 in the list must reach the same topic as the Help button.
            Assert.EndsWith(topic, CloseShownForm(() => PressKey(List, Keys.F1)));
        }

        [Fact]
        public void CancelClosesTheDialog()
        {
            Control<Button>("mCancelButton").PerformClick();
            // Cancel closes the non-modally shown form, which disposes it.
            Assert.True(mForm.IsDisposed);

            // A second form, since the first is gone, checks that Escape reaches the cancel button
            // through key preprocessing.
            var form = new MainForm(mEngine);
            form.Show();
            PressKey(form, Keys.Escape);
            Assert.True(form.IsDisposed);
        }
    }
}
