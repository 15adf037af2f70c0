// Stand-in for the TestStand Engine, the host program that these machines lack: only the members UpdateLaaFlag calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.Interop.API
{
    public class Engine
    {
        // The version of the host this stands for, and whether it can be created (as when it is the active version);
        // a test may set them to stand for another host.
        public static int InstalledMajorVersion = 20;
        public static int InstalledMinorVersion = 0;
        public static bool Registered = true;

        private readonly Dictionary<string, string> mResourceStrings = new Dictionary<string, string>();

        public Engine()
        {
            if (!Registered)
                throw new COMException("Class not registered", unchecked((int)0x80040154));
            // The resource strings: "KEY = text" lines under [SECTION] lines in the .ini files beside the running program.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.ini"))
            {
                string section = "";
                foreach (string rawLine in File.ReadAllLines(file))
                {
                    string line = rawLine.Trim();
                    int equals = line.IndexOf('=');
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        section = line.Substring(1, line.Length - 2);
                    else if (equals > 0)
                        mResourceStrings[section + "|" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim().Replace("\\n", "\n");
                }
            }
        }

        public int MajorVersion { get { return InstalledMajorVersion; } }
        public int MinorVersion { get { return InstalledMinorVersion; } }

        public string GetResourceString(string section, string key, string defaultString, out object found)
        {
            string text;
            found = mResourceStrings.TryGetValue(section + "|" + key, out text);
            return (bool)found ? text : defaultString;
        }

        // Shows an open file dialog; win32Flags 0x200 allows several files. There are no short 8.3 names here,
        // so both arrays get the full paths.
        public virtual bool DisplayFileDialog(string title, string openButtonText, string initialPath, out string[] selectedPaths,
                                              out string[] shortPaths, int options, string defaultExtension, int win32Flags,
                                              string filter, object filterIndex, ref object selectedFilterIndex, ref object directoryHistory)
        {
            selectedPaths = shortPaths = null;
            using (var dialog = new OpenFileDialog())
            {
                dialog.Title = title;
                dialog.InitialDirectory = initialPath;
                dialog.DefaultExt = defaultExtension;
                dialog.Filter = filter.TrimEnd('|');
                dialog.Multiselect = (win32Flags & 0x200) != 0;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                selectedPaths = dialog.FileNames;
                shortPaths = dialog.FileNames;
                return true;
            }
        }
    }
}
