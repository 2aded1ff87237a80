/*
 * Exercises the device commands against Unit instances started on loopback TCP ports. The tests
 * cover writing an EDID and reading it back, turning an error reply or an unreachable port into a
 * result code, searching an address range for units, and the version query that falls back to a
 * second command. Client builds every connection the tests use: a LAN connection to the given host
 * and port, with the shared Serial settings as its serial part. Each test that starts a Unit stops
 * it in a finally block, so the unit goes away even when an assertion fails. Read hides the
 * per-model read path.
 */
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using BRIVIRIO;
using BRIVIRIO.EDID.Command;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.IO;
using DeviceStandIn;

namespace EDIDBasicApp.Tests;

public class DeviceTests
{
    /// <summary>
    /// Serial settings numbered 1 at 9600 baud, 8 data bits, no parity and one stop bit. LAN
    /// connections carry them too, as the serial part of ConnectionSettings.
    /// </summary>
    private static readonly RSConnectionSettings Serial = new RSConnectionSettings(1, new SerialPortSettings(9600, 8, Parity.None, StopBits.One));

    /// <summary>
    /// Returns a client whose connection is switched to LAN at host and port before it is first
    /// used.
    /// </summary>
    internal static BRIVIRIOClient Client(string host, int port)
    {
        var client = new BRIVIRIOClient(SocketPool.GetSocketPool("tests"), SerialPortPool.GetSerialPortPool("tests"));
        client.ChangeConnectionSetting(new ConnectionSettings(ConnectionType.LAN, new LANConnectionSettings(host, port), Serial));
        return client;
    }

    private static byte[] Read(BRIVIRIOClient client, ProductModel model, int number)
    {
        // Stays null unless the response hands over EDID bytes, so a missing reply makes the
        // caller's Assert.Equal fail rather than throw here.
        byte[] read = null;
        var response = new EditEDIDResponse(s => { read = s; return true; });
        // For models that IsNJRSeries reports, the number argument is ignored. Get commands 0 and
        // 1 are both sent and their two messages go to one Response call, and
        // DispatchEdidCompleted is not checked on this path.
        if (model.IsNJRSeries())
            response.Response(client.SendToUnitRetry(EditEDIDCommand.CreateGetCommand(model, 0)).Message, client.SendToUnitRetry(EditEDIDCommand.CreateGetCommand(model, 1)).Message);
        else
            Assert.True(response.Response(client.SendToUnitRetry(EditEDIDCommand.CreateGetCommand(model, number)).Message).DispatchEdidCompleted);
        return read;
    }

    [Theory]
    [InlineData(ProductModel.SHG1U, 256)]
    [InlineData(ProductModel.NJR2200, 256)]
    [InlineData(ProductModel.DFSシリーズ, 128)]
    [InlineData(ProductModel.HDC_UHDシリーズ, 256)]
    [InlineData(ProductModel.NJRCTBシリーズ, 256)]
    public void WrittenEdidIsReadBack(ProductModel model, int length)
    {
        // The Unit's model comes from the test case; Start is given port 0 and returns the port
        // that the client then connects to.
        var unit = new Unit(model.ToID(), "2.10", false);
        var port = unit.Start("127.0.0.1", 0);
        try
        {
            var client = Client("127.0.0.1", port);
            // Cuts the test EDID to the length in the test case: 128 bytes for one model and 256
            // for the rest.
            var edid = TestEdid.Bytes.Take(length).ToArray();
            // Byte 10 is altered before writing; the final comparison checks that this exact array
            // comes back.
            edid[10] = 0x42;
            // An extension count of 2 also sends the blocks after the first 128 bytes.
            edid[0x7E] = 2;
            // The model and firmware used for the write and the read come from the unit's reply to
            // the version command, not from the test case.
            var version = VersionInfomationCommand.Parse(client.SendToUnitRetry(VersionInfomationCommand.CreateGetCommand()).Message);

            // Writes to number 2 and reads number 2 back; for NJR-series models Read ignores that
            // number.
            Assert.Equal(WriteEdidActionResult.Completed, new WriteEdidAction(client).WriteToUnit(version, 2, edid));
            Assert.Equal(edid, Read(client, version.Model, 2));
        }
        finally
        {
            unit.Stop();
        }
    }

    [Fact]
    public void ErrorReplyIsAnIllegalValueAndNoAnswerIsACommunicationError()
    {
        var unit = new Unit(ProductModel.SHG1U.ToID(), "1.00", false);
        var port = unit.Start("127.0.0.1", 0);
        var write = new WriteEdidAction(Client("127.0.0.1", port));
        try
        {
            // The write is told the model is DFS while the unit answers as SHG1U, and the test
            // expects the unit's error reply to surface as IllegalValueError.
            Assert.Equal(WriteEdidActionResult.IllegalValueError, write.WriteToUnit(new VersionInformation(ProductModel.DFSシリーズ, "1.00"), 1, TestEdid.Bytes));
        }
        finally
        {
            unit.Stop();
        }
        // A listener on port 0 is handed a free loopback port by the OS. Stopping it leaves that
        // port with nothing listening, so the second write must end in CommunicationError.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var closedPort = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        // The same WriteEdidAction is reused, so this also checks that ChangeConnection replaces
        // the connection it writes through.
        write.ChangeConnection(new ConnectionSettings(ConnectionType.LAN, new LANConnectionSettings("127.0.0.1", closedPort), Serial));
        Assert.Equal(WriteEdidActionResult.CommunicationError, write.WriteToUnit(new VersionInformation(ProductModel.SHG1U, "1.00"), 1, TestEdid.Bytes));
    }

    [Fact]
    public void SearchListsTheUnitsWithModelAndFirmware()
    {
        var first = new Unit(ProductModel.SHG1U.ToID(), "1.00", false);
        var port = first.Start("127.0.0.1", 0);
        var second = new Unit(ProductModel.NJR2200.ToID(), "3.01", false);
        second.Start("127.0.0.2", port);
        try
        {
            var client = Client("127.0.0.1", port);
            var pool = SocketPool.GetSocketPool("tests");
            var one = new DestinationSearchSettings(ConnectionType.LAN, new DestinationLANSearchSettings(port, "127.0.0.1", "127.0.0.1"), Serial);
            var range = new DestinationSearchSettings(ConnectionType.LAN, new DestinationLANSearchSettings(port, "127.0.0.1", "127.0.0.2"), Serial);
            // One query object runs three searches in order: the single address, the two-address
            // range, and then the same range with the Linear type. ConfigureSettings and
            // ChangeType change it between runs.
            var query = new DestinationGroupQuery(pool, client, one);

            // Result blocks until the asynchronous search has finished.
            var single = query.GetDestinationsAsync(new SearchDestinationsProgressToken()).Result;
            query.ConfigureSettings(range);
            var parallel = query.GetDestinationsAsync(new SearchDestinationsProgressToken()).Result;
            query.ChangeType(DestinationGroupQueryType.Linear);
            var token = new SearchDestinationsProgressToken();
            var linear = query.GetDestinationsAsync(token).Result;

            Assert.Equal((ProductModel.SHG1U, "1.00", "127.0.0.1"), (single.Single().version.Model, single.Single().version.FirmwareVersion, single.Single().connectionSettings.LANConnectionSettings.HostName));
            // The parallel results are sorted before comparing because their order is not
            // asserted; the linear results are expected in address order.
            Assert.Equal(new[] { "1.00", "3.01" }, parallel.Select(s => s.version.FirmwareVersion).OrderBy(s => s));
            Assert.Equal(new[] { "SHG1U", "NJR2200" }, linear.Select(s => s.version.Model.ToID()));
            // After the linear search finishes, its progress token reads 100.
            Assert.Equal(100, token.Percent);
        }
        finally
        {
            first.Stop();
            second.Stop();
        }
    }

    [Fact]
    public void SearchThatFindsNoUnitEnds()
    {
        // A new progress token starts at 0 percent.
        Assert.Equal(0, new SearchDestinationsProgressToken().Percent);
        // Points EDID_COM9 at a file name in the temp folder that this test never creates.
        Environment.SetEnvironmentVariable("EDID_COM9", Path.Combine(Path.GetTempPath(), "no-such-port"));
        var wrongAddress = new DestinationSearchSettings(ConnectionType.LAN, new DestinationLANSearchSettings(1100, "127.0.0.300", "127.0.0.300"), Serial);
        // The type is RS, so the LAN range is present but the search goes through serial settings
        // numbered 9.
        var noUnitOnTheLine = new DestinationSearchSettings(ConnectionType.RS, new DestinationLANSearchSettings(1100, "127.0.0.1", "127.0.0.1"), new RSConnectionSettings(9, Serial.Settings));

        foreach (var settings in new[] { wrongAddress, noUnitOnTheLine })
        {
            var token = new SearchDestinationsProgressToken();
            // Both searches must finish with an empty list and a token at 100, even though the
            // client points at port 1.
            Assert.Empty(new DestinationGroupQuery(SocketPool.GetSocketPool("tests"), Client("127.0.0.1", 1), settings).GetDestinationsAsync(token).Result);
            Assert.Equal(100, token.Percent);
        }
    }

    [Fact]
    public void VersionQueryFallsBackToTheNJRCommand()
    {
        var unit = new Unit(ProductModel.NJR2200.ToID(), "4.00", true);
        var port = unit.Start("127.0.0.1", 0);
        try
        {
            MessageResult success = null, error = null;
            // LoadVersionProcess reports through two callbacks. The test expects only the success
            // one to run, and its message must parse as the unit's model and firmware.
            new LoadVersionProcess(Client("127.0.0.1", port), s => success = s, s => error = s).UpdateVersionInformation();

            Assert.Null(error);
            Assert.Equal(new VersionInformation(ProductModel.NJR2200, "4.00"), VersionInfomationCommand.Parse(success.Message));
            // The same "@ERR,1" text is parsed as an InvalidCommand error code by ErrorCommand,
            // while VersionInfomationCommand.Parse throws ArgumentException on it.
            Assert.Equal(BRIVIRIOCommandErrorCode.InvalidCommand, ErrorCommand.Parse(ProductModel.SHG1U, "@ERR,1"));
            Assert.Throws<ArgumentException>(() => VersionInfomationCommand.Parse("@ERR,1"));
        }
        finally
        {
            unit.Stop();
        }
    }
}
