// Stand-in for TestStand's NationalInstruments.TestStand.TSUtils assembly, which these machines lack: only the members UpdateLaaFlag calls.
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
    public static class TestStand
    {
        public const string CurrentVersionKey = "20.0";
    }

    public static class TSHelpManager
    {
        public enum HelpIDs
        {
            UR_UPDATE_LAA_DIALOG_IDH = 4013
        }

        // Stands in for TestStand's help viewer; there is no help file here, so it names the topic it was asked for.
        public static void DisplayHelpTopic(Engine engine, int helpTopic)
        {
            MessageBox.Show("Help topic " + helpTopic, "UpdateLaaFlag Help");
        }
    }
}
