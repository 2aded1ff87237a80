/*
 * Paths of app-level files. The connection settings file lives in the per-user, per-version app
 * data folder, and the copy number filters file sits next to the executable.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace EDIDBasicApp;

internal static class ProgramFile
{
    public static string ConnectionSettingsFile => Path.Combine(Application.UserAppDataPath, "ConnectionSettings.txt");
    public static string CopyNumberFiltersFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "copy_number.json");
}
