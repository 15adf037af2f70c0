using NationalInstruments.TestStand.Interop.API;
using Xunit;

namespace UpdateLaaFlag.Tests
{
    public class ProgramTests
    {
        private static string Start(int majorVersion, int minorVersion, bool registered)
        {
            Engine.InstalledMajorVersion = majorVersion;
            Engine.InstalledMinorVersion = minorVersion;
            Engine.Registered = registered;
            try
            {
                // Invoke with null arguments needs a parameterless static entry point.
                return MainFormTests.CloseShownForm(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
            }
            finally
            {
                // Restored even when the start throws, so later tests see version 20.0 and a
                // registered Engine.
                Engine.InstalledMajorVersion = 20;
                Engine.InstalledMinorVersion = 0;
                Engine.Registered = true;
            }
        }

        [Fact]
        public void StartRunsTheDialogWithAnEngineOfVersion51OrNewer()
        {
            Assert.Equal("Update Large Address Aware Flag", Start(20, 0, true));
            Assert.Equal("Update Large Address Aware Flag", Start(5, 1, true));
            // 5.1 is the lowest accepted version: 5.0 is refused with a message box captioned
            // Error.
            Assert.Equal("Error: UpdateLaaFlag requires TestStand version 5.1 or later.", Start(5, 0, true));
        }

        [Fact]
        public void StartNamesTheActiveVersionWhenTheEngineCannotBeCreated()
        {
            // With Registered false the Engine constructor throws a COMException for a class that
            // is not registered; the caption is UpdateLaaFlag and the message names 20.0.
            Assert.Equal("UpdateLaaFlag: TestStand 20.0 must be the active version of TestStand to use UpdateLaaFlag.",
                         Start(20, 0, false));
        }
    }
}
