namespace EDIDBasicApp;

/// <summary>
/// The start-up configuration that the .NET 6+ Windows Forms SDK generates; on .NET Framework the
/// plain visual-styles setup.
/// </summary>
internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
