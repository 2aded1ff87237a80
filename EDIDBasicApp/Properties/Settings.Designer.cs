using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace EDIDBasicApp.Properties;

/// <summary>
/// The user's folders, kept between runs; empty until Program sets them.
/// </summary>
[CompilerGenerated]
[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.8.0.0")]
internal sealed partial class Settings : ApplicationSettingsBase
{
    private static Settings defaultInstance = (Settings)Synchronized(new Settings());

    public static Settings Default => defaultInstance;

    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string EdidBankDirectory
    {
        get => (string)this[nameof(EdidBankDirectory)];
        set => this[nameof(EdidBankDirectory)] = value;
    }

    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string LastExportDirectory
    {
        get => (string)this[nameof(LastExportDirectory)];
        set => this[nameof(LastExportDirectory)] = value;
    }

    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string ImportFileDirectory
    {
        get => (string)this[nameof(ImportFileDirectory)];
        set => this[nameof(ImportFileDirectory)] = value;
    }

    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string ShareZipFileDirectory
    {
        get => (string)this[nameof(ShareZipFileDirectory)];
        set => this[nameof(ShareZipFileDirectory)] = value;
    }
}
