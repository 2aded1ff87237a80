/*
 * Sets up and runs the Windows Forms app. Startup registers error handlers first, fills in any
 * empty folder settings, creates the EDID and destination stores and the destination service, and
 * then builds the main form. The EDID bank workspace is built after the form and the EDID
 * dispatcher exist and before Subscribe receives it. Application.Run then blocks until the form
 * closes.
 */
using BRIVIRIO.EDIDConfigurator;
using BRIVIRIO.EDIDView;
using System.IO;
using System.Windows.Forms;
using BRIVIRIO;
using EDIDBasicApp.Properties;
using BRIVIRIO.EDIDUnsafe;
using Microsoft.VisualBasic.FileIO;
using System;
using System.Text;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.IDKEDID;
using BRIVIRIO.IO;
using ValnoLio;
using ValnoLio.Generic;
using BRIVIRIO.EDID.Application;

namespace EDIDBasicApp;

internal static class Program
{
    public static ApplicationAbout About { get; private set; } = new();

    public static bool DebugMode { get; set; } = false;

    private static EdidFileWorkspace EdidFileWorkspace { get; set; } = default!;
    private static MainForm Form { get; set; } = default!;

    private static DestinationGroupService DestinationGroupService { get; set; } = default!;

    private static StoreDispatcherPair<byte[]> EdidStoreDispatcherPair { get; set; } = default!;

    private static StoreDispatcherPair<DestinationGroup> DestinationsStoreDispatcherPair { get; set; } = default!;

    /// <summary>
    /// Windows Forms needs a single-threaded apartment for dialogs and other COM-based features.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        ApplicationConfiguration.Initialize();
        // These handlers are registered before any setup step, so the AppDomain handler also
        // reports a failure during the steps below.
        SetEventHandlerForErrorHandle();

        // This makes legacy code-page encodings available to Encoding.GetEncoding, which .NET Core
        // does not provide by default.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        IfNeededInitWorkspaceDirectory();
        IfNeededSetLastExportDirectory();
        IfNeededSetImportFileDirectory();
        IfNeededSetShareZipFileDirectory();

        EdidStoreDispatcherPair = AppEntitiesInitializer.GetEdidStoreDispatcherPair();
        DestinationsStoreDispatcherPair = AppEntitiesInitializer.GetDestinationsStoreDispatcherPair();

        DestinationGroupService = DestinationGroupServiceInitializer.GetService();

        // When the UI thread ends, the shared socket pool is cleared.
        Application.ThreadExit += (sender, e) => { DestinationGroupServiceInitializer.Close(); };

        Form = new MainForm();
        // This needs Form and EdidStoreDispatcherPair to be set already, because both are passed
        // into the workspace.
        InitEdidFileWorkspace();
        Form.Subscribe(EdidStoreDispatcherPair, DestinationsStoreDispatcherPair, DestinationGroupService,
            EdidFileWorkspace);
        Application.Run(Form);
    }

    private static void IfNeededInitWorkspaceDirectory()
    {
        // On first run the bank folder defaults to LocalUserAppDataPath\BRIVIRIO\EDIDBank and is
        // created. Later runs only recreate the saved folder if it has been deleted.
        if (string.IsNullOrEmpty(Settings.Default.EdidBankDirectory))
        {
            Settings.Default.EdidBankDirectory = Path.Combine(Application.LocalUserAppDataPath, "BRIVIRIO", "EDIDBank");
            Settings.Default.Save();

            if (!Directory.Exists(Settings.Default.EdidBankDirectory))
                Directory.CreateDirectory(Settings.Default.EdidBankDirectory);

            return;
        }

        if (!Directory.Exists(Settings.Default.EdidBankDirectory))
            Directory.CreateDirectory(Settings.Default.EdidBankDirectory);
    }

    private static void IfNeededSetLastExportDirectory()
    {
        if (string.IsNullOrEmpty(Settings.Default.LastExportDirectory))
        {
            // Unlike the bank folder, the export, import and share folders are neither checked nor
            // created; they are only defaulted to My Documents when empty.
            Settings.Default.LastExportDirectory = SpecialDirectories.MyDocuments;
            Settings.Default.Save();
        }
    }

    private static void IfNeededSetImportFileDirectory()
    {
        if (string.IsNullOrEmpty(Settings.Default.ImportFileDirectory))
        {
            Settings.Default.ImportFileDirectory = SpecialDirectories.MyDocuments;
            Settings.Default.Save();
        }
    }

    private static void IfNeededSetShareZipFileDirectory()
    {
        if (string.IsNullOrEmpty(Settings.Default.ShareZipFileDirectory))
        {
            Settings.Default.ShareZipFileDirectory = SpecialDirectories.MyDocuments;
            Settings.Default.Save();
        }
    }

    private static void InitEdidFileWorkspace()
    {
        var defaultEdidBankGroup = BaseEdidGroup.Empty;
        // The same id names the store and is passed to the workspace, so the two stay linked.
        const string storeId = "BaseEdidGroup";
        var edidBankGroupStore = new Store<BaseEdidGroup>(storeId, defaultEdidBankGroup, EdidStoreDispatcherPair.Dispatcher);
        EdidFileWorkspace = new EdidFileWorkspace(Settings.Default.EdidBankDirectory, edidBankGroupStore,
            EdidStoreDispatcherPair.Dispatcher, storeId, Form);
    }

    private static void SetEventHandlerForErrorHandle()
    {
        Application.ThreadException += (sender, e) =>
        {
            // A CTABlockOverException gets its own dialog. Any other UI-thread exception shows
            // only its message, and the app keeps running.
            if (e.Exception is CTABlockOverException)
                EDIDSettingsMessageBox.ShowBlockOverMessage();
            else
                MessageBox.Show(e.Exception.Message);
        };
        AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
        {
            // For an Exception object, ToString includes the type and stack trace, not just the
            // message.
            MessageBox.Show(e.ExceptionObject.ToString()!);
        };
    }
}
