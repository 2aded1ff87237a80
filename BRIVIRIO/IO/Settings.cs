using System.IO.Ports;
using System.Net;
using System.Net.NetworkInformation;

namespace BRIVIRIO.IO;

/// <summary>
/// How a unit is reached. The settings file stores it as a number, LAN being 0; COM and RS are
/// the same serial line.
/// </summary>
public enum ConnectionType
{
    LAN = 0,
    RS = 1,
    COM = RS,
}

public record LANConnectionSettings(string HostName, int PortNumber);

public record SerialPortSettings(int BaudRate, int DataBits, Parity Parity, StopBits StopBits);

public record RSConnectionSettings(int ComPort, SerialPortSettings Settings);

public record ConnectionSettings(ConnectionType ConnectionType, LANConnectionSettings LANConnectionSettings, RSConnectionSettings RSConnectionSettings);

/// <summary>
/// The outcome of one exchange: IsSuccess when the unit answered with no error; Message is the
/// reply line (an error reply too), or null when nothing came back.
/// </summary>
public record MessageResult(bool IsSuccess, string Message);

public record VersionInformation(ProductModel Model, string FirmwareVersion);

public class RetryOverException : Exception
{
    public RetryOverException(object lastResult) : base("No successful answer after the retries.")
    {
        LastResult = lastResult;
    }

    public object LastResult { get; }
}

/// <summary>
/// RetryCount is the number of attempts in all; IntervalMs the wait between two of them.
/// </summary>
public record RetryPolicy(int RetryCount, int IntervalMs);

public class RetryExecuter
{
    private RetryPolicy Policy { get; }

    public RetryExecuter(RetryPolicy policy)
    {
        Policy = policy;
    }

    /// <summary>
    /// Runs action until isSuccess holds for its result; throws RetryOverException, holding the
    /// last result, when the attempts run out.
    /// </summary>
    public T Execute<T>(Func<T> action, Func<T, bool> isSuccess)
    {
        for (int attempt = 1; ; attempt++)
        {
            var result = action();
            if (isSuccess(result))
            {
                return result;
            }
            if (Policy.RetryCount <= attempt)
            {
                throw new RetryOverException(result);
            }
            Thread.Sleep(Policy.IntervalMs);
        }
    }
}

/// <summary>
/// IPv4 addresses as numbers, the first octet highest, so that a range can be counted.
/// </summary>
public static class IPAddressConverter
{
    public static long HostNameToValue(string hostName)
    {
        if (!IPAddress.TryParse(hostName, out var address))
        {
            address = Dns.GetHostAddresses(hostName).First(s => s.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
        }
        return address.GetAddressBytes().Aggregate(0L, (value, b) => (value << 8) | b);
    }

    public static string ValueToHostName(long value)
    {
        return $"{(value >> 24) & 0xFF}.{(value >> 16) & 0xFF}.{(value >> 8) & 0xFF}.{value & 0xFF}";
    }
}

/// <summary>
/// Finds the hosts of an address range that answer a ping.
/// </summary>
public static class DeviceSearcher
{
    private const int PingTimeoutMs = 300;

    /// <summary>
    /// Pings every address from start to last, both included, and returns those that answered in
    /// address order. A host that cannot be pinged at all is kept for the caller to ask.
    /// </summary>
    public static async Task<IEnumerable<string>> Search(string startHostName, string lastHostName)
    {
        var start = IPAddressConverter.HostNameToValue(startHostName);
        var last = IPAddressConverter.HostNameToValue(lastHostName);
        if (last < start)
        {
            (start, last) = (last, start);
        }
        var hostNames = Enumerable.Range(0, (int)(last - start + 1)).Select(s => IPAddressConverter.ValueToHostName(start + s)).ToList();
        var answered = await Task.WhenAll(hostNames.Select(s => Task.Run(() => IsAnswered(s))));
        return hostNames.Where((s, i) => answered[i]).ToList();
    }

    private static bool IsAnswered(string hostName)
    {
        try
        {
            using var ping = new Ping();
            return ping.Send(hostName, PingTimeoutMs).Status == IPStatus.Success;
        }
        catch (Exception e) when (e is PingException || e is InvalidOperationException || e is NotSupportedException)
        {
            return true;
        }
    }
}
