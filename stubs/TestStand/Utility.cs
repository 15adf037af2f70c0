// Stand-in for TestStand's NationalInstruments.TestStand.Utility assembly, which these machines lack: only the members UpdateLaaFlag calls.
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Utility
{
    public class Localizer
    {
        private readonly Engine mEngine;

        public Localizer(Engine engine)
        {
            mEngine = engine;
        }

        // Sets the Text of the form and of each control in it to the resource string whose key is that Text.
        public void LocalizeForm(Form form, string section, bool option)
        {
            LocalizeControl(form, section);
        }

        private void LocalizeControl(Control control, string section)
        {
            object found;
            control.Text = mEngine.GetResourceString(section, control.Text, control.Text, out found);
            foreach (Control child in control.Controls)
                LocalizeControl(child, section);
        }
    }

    public sealed class AutoWaitCursor : IDisposable
    {
        private readonly Cursor mPreviousCursor = Cursor.Current;

        public AutoWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = mPreviousCursor;
        }
    }

    public static class TSHelper
    {
        public static void DoSynchronousGCForCOMObjectDestruction()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
