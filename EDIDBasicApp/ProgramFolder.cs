/*
 * Paths of the template EDID folders, built by concatenating backslashes onto the app's base
 * directory, and the folder holding the executing assembly.
 */
using System;
using System.IO;
using System.Reflection;

namespace EDIDBasicApp;

public static class ProgramFolder
{
    public static string TempleteEdidFolder => AppDomain.CurrentDomain.BaseDirectory + "\\Template";
    public static string TempleteEdid60HzFolder => TempleteEdidFolder + "\\60Hz";
    public static string TempleteEdid50HzFolder => TempleteEdidFolder + "\\50Hz";

    /// <summary>
    /// This uses the assembly's own location, while the template paths above use the AppDomain base
    /// directory.
    /// </summary>
    public static string ApplicationDirectory =>
        Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
}
