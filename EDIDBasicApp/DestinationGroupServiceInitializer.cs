/*
 * Builds the DestinationGroupService from a query and from read and write actions that share one
 * client. That client sits on socket and serial port pools held in static properties. Because the
 * client and settings are static and replaced on each call, the most recent GetService call
 * decides which client the actions use.
 */
using System.IO;
using System.Windows.Forms;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.IO;

namespace EDIDBasicApp;

internal class DestinationGroupServiceInitializer
{
    /// <summary>
    /// Both pools are fetched by Application.ProductName when the class is first used, so every
    /// client built here shares them.
    /// </summary>
    private static SocketPool SocketPool { get; set; } = SocketPool.GetSocketPool(Application.ProductName);

    private static SerialPortPool SerialPortPool { get; set; } = SerialPortPool.GetSerialPortPool(Application.ProductName);

    private static BRIVIRIOClient Client { get; set; } = default!;

    private static DestinationSearchSettings DestinationSearchSettings { get; set; } = default!;

    private static DestinationGroupQuery DestinationGroupQuery { get; set; } = default!;

    public static DestinationGroupService GetService()
    {
        // GetQuery must run first because it assigns Client. The two action getters read that
        // property, and before this call it holds default.
        var query = GetQuery();
        var writeEdid = GetWriteEdidAction();
        var readEdid = GetReadEdidAction();
        return new DestinationGroupService(query, writeEdid, readEdid);
    }

    public static void Close()
    {
        // Only the socket pool is cleared here; Program calls this when the UI thread exits.
        SocketPool.Clear();
    }

    private static DestinationGroupQuery GetQuery()
    {
        Client = new BRIVIRIOClient(SocketPool, SerialPortPool);


        // On first run the settings file is created from the defaults, so the Read below always
        // finds a file.
        if (!File.Exists(ProgramFile.ConnectionSettingsFile))
        {
            var defaultSetting = new DestinationSearchSettingsFile(DestinationSearchSettings.Default);
            EDIDConfiguratorSettingWriter.Write(ProgramFile.ConnectionSettingsFile, defaultSetting);
        }

        DestinationSearchSettings = EDIDConfiguratorReader.Read(ProgramFile.ConnectionSettingsFile).GetSettings();

        DestinationGroupQuery = new DestinationGroupQuery(SocketPool, Client, DestinationSearchSettings);

        return DestinationGroupQuery;
    }

    private static WriteEdidAction GetWriteEdidAction()
    {
        return new WriteEdidAction(Client);
    }

    private static ReadEdidAction GetReadEdidAction()
    {
        return new ReadEdidAction(Client);
    }
}
