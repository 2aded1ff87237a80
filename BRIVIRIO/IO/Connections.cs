using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;

namespace BRIVIRIO.IO;

/// <summary>
/// A line link to a unit: each command goes out as one ASCII line ended by CR LF and the unit
/// answers with one line, read up to CR or LF.
/// </summary>
public abstract class LineConnection
{
    private readonly object gate = new object();
    private Stream stream;

    protected abstract Stream Open(int timeoutMs);

    protected abstract void Release();

    /// <summary>
    /// Never throws: no link or no answer in time gives IsSuccess false with a null Message, an
    /// error reply gives IsSuccess false with the reply. isDisplayMessage writes the exchange to
    /// the trace log.
    /// </summary>
    public MessageResult SendMessage(string message, bool isDisplayMessage = false, int timeoutSeconds = 3, bool isClose = false)
    {
        lock (gate)
        {
            try
            {
                stream ??= Open(timeoutSeconds * 1000);
                stream.ReadTimeout = timeoutSeconds * 1000;
                var bytes = Encoding.ASCII.GetBytes(message + "\r\n");
                stream.Write(bytes, 0, bytes.Length);
                var reply = ReadLine();
                if (isDisplayMessage) Trace.WriteLine($"{message} -> {reply}");
                return new MessageResult(!ErrorCommand.IsErrorCommand(reply), reply);
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is AggregateException || e is TimeoutException || e is InvalidOperationException || e is UnauthorizedAccessException)
            {
                if (isDisplayMessage) Trace.WriteLine($"{message} -> {e.Message}");
                CloseLink();
                return new MessageResult(false, null);
            }
            finally
            {
                if (isClose) CloseLink();
            }
        }
    }

    public void Close()
    {
        lock (gate)
        {
            CloseLink();
        }
    }

    private void CloseLink()
    {
        stream?.Dispose();
        stream = null;
        Release();
    }

    private string ReadLine()
    {
        var line = new StringBuilder();
        while (true)
        {
            int b = stream.ReadByte();
            if (b < 0) throw new IOException("The unit closed the link.");
            if (b == '\r' || b == '\n')
            {
                // The line end of the previous reply, or an empty line, comes before this one.
                if (line.Length == 0) continue;
                return line.ToString();
            }
            line.Append((char)b);
        }
    }
}

public class SocketConnection : LineConnection
{
    private string HostName { get; }
    private int PortNumber { get; }
    private TcpClient Client { get; set; }

    public SocketConnection(string hostName, int portNumber)
    {
        HostName = hostName;
        PortNumber = portNumber;
    }

    protected override Stream Open(int timeoutMs)
    {
        Client = new TcpClient();
        if (!Client.ConnectAsync(HostName, PortNumber).Wait(timeoutMs))
        {
            throw new TimeoutException();
        }
        return Client.GetStream();
    }

    protected override void Release()
    {
        Client?.Close();
        Client = null;
    }
}

public class SerialPortConnection : LineConnection
{
    public RSConnectionSettings Settings { get; }
    private SerialPort Port { get; set; }

    public SerialPortConnection(RSConnectionSettings settings)
    {
        Settings = settings;
    }

    /// <summary>
    /// COM n is the port COMn on Windows; elsewhere the device named by the environment variable
    /// EDID_COMn, or /dev/ttyS(n-1).
    /// </summary>
    protected override Stream Open(int timeoutMs)
    {
        var name = Environment.OSVersion.Platform == PlatformID.Unix
            ? Environment.GetEnvironmentVariable($"EDID_COM{Settings.ComPort}") ?? $"/dev/ttyS{Settings.ComPort - 1}"
            : $"COM{Settings.ComPort}";
        var s = Settings.Settings;
        Port = new SerialPort(name, s.BaudRate, s.Parity, s.DataBits, s.StopBits) { WriteTimeout = timeoutMs };
        Port.Open();
        return Port.BaseStream;
    }

    protected override void Release()
    {
        Port?.Close();
        Port = null;
    }
}

/// <summary>
/// The LAN links of one program, one per host and port, kept open between commands unless a
/// command closes its link.
/// </summary>
public class SocketPool
{
    private static readonly ConcurrentDictionary<string, SocketPool> Pools = new ConcurrentDictionary<string, SocketPool>();
    private readonly ConcurrentDictionary<string, SocketConnection> sockets = new ConcurrentDictionary<string, SocketConnection>();

    public static SocketPool GetSocketPool(string name)
    {
        return Pools.GetOrAdd(name ?? string.Empty, s => new SocketPool());
    }

    public SocketConnection GetSocket(string hostName, int portNumber)
    {
        return sockets.GetOrAdd($"{hostName}:{portNumber}", s => new SocketConnection(hostName, portNumber));
    }

    public void Clear()
    {
        foreach (var socket in sockets.Values)
        {
            socket.Close();
        }
        sockets.Clear();
    }
}

/// <summary>
/// The serial links of one program, one per COM port.
/// </summary>
public class SerialPortPool
{
    private static readonly ConcurrentDictionary<string, SerialPortPool> Pools = new ConcurrentDictionary<string, SerialPortPool>();
    private readonly ConcurrentDictionary<int, SerialPortConnection> ports = new ConcurrentDictionary<int, SerialPortConnection>();

    public static SerialPortPool GetSerialPortPool(string name)
    {
        return Pools.GetOrAdd(name ?? string.Empty, s => new SerialPortPool());
    }

    /// <summary>
    /// A port whose settings changed is closed and opened again with the new ones.
    /// </summary>
    public SerialPortConnection GetSerialPort(RSConnectionSettings settings)
    {
        return ports.AddOrUpdate(settings.ComPort, s => new SerialPortConnection(settings), (s, old) =>
        {
            if (old.Settings == settings) return old;
            old.Close();
            return new SerialPortConnection(settings);
        });
    }
}

/// <summary>
/// Sends commands to the unit of the current connection settings, over LAN or RS-232C.
/// </summary>
public class BRIVIRIOClient
{
    private const int TimeoutSeconds = 5;
    private SocketPool SocketPool { get; }
    private SerialPortPool SerialPortPool { get; }

    public ConnectionType CurrentConnection { get; set; }
    public LANConnectionSettings LANConnectionSettings { get; private set; }
    public RSConnectionSettings RSConnectionSettings { get; private set; }

    public BRIVIRIOClient(SocketPool socketPool, SerialPortPool serialPortPool)
    {
        SocketPool = socketPool;
        SerialPortPool = serialPortPool;
    }

    public void ChangeConnectionSetting(ConnectionSettings settings)
    {
        CurrentConnection = settings.ConnectionType;
        LANConnectionSettings = settings.LANConnectionSettings;
        RSConnectionSettings = settings.RSConnectionSettings;
    }

    public void ChangeRSSetting(RSConnectionSettings settings)
    {
        RSConnectionSettings = settings;
    }

    /// <summary>
    /// Sends until the unit answers, retryCount attempts at most, and gives the last result: an
    /// error reply ends the attempts at once.
    /// </summary>
    public MessageResult SendToUnitRetry(string message, int retryCount = 2, int intervalMs = 500)
    {
        try
        {
            return new RetryExecuter(new RetryPolicy(retryCount, intervalMs)).Execute(() => Send(message), s => s.IsSuccess || s.Message != null);
        }
        catch (RetryOverException e)
        {
            return (MessageResult)e.LastResult;
        }
    }

    /// <summary>
    /// Throws RetryOverException when no attempt succeeds.
    /// </summary>
    public Task<MessageResult> SendToUnitAsync(string message, int retryCount, int intervalMs)
    {
        return Task.Run(() => new RetryExecuter(new RetryPolicy(retryCount, intervalMs)).Execute(() => Send(message), s => s.IsSuccess));
    }

    private MessageResult Send(string message)
    {
        LineConnection connection = CurrentConnection == ConnectionType.LAN
            ? SocketPool.GetSocket(LANConnectionSettings.HostName, LANConnectionSettings.PortNumber)
            : SerialPortPool.GetSerialPort(RSConnectionSettings);
        return connection.SendMessage(message, timeoutSeconds: TimeoutSeconds);
    }
}
