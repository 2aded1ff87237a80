/*
 * Search configuration records that pair a connection type with LAN search and serial settings;
 * each static Default property returns a newly built instance on every access.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO.Ports;
using BRIVIRIO.IO;

namespace BRIVIRIO.EDID.Infrastracture;

/// <summary>
/// A unit found by a search: its version and how it is reached.
/// </summary>
public record DestinationInfo(VersionInformation version, ConnectionSettings connectionSettings);

/// <summary>
/// Holds both LAN and serial settings whatever ConnectionType is chosen.
/// </summary>
public record DestinationSearchSettings(ConnectionType ConnectionType,
                                        DestinationLANSearchSettings LANSearchSettings,
                                        RSConnectionSettings RSConnectionSettings)
{
     /// <summary>
     /// Selects LAN and uses serial settings of 9600 baud, 8 data bits, no parity and one stop bit.
     /// </summary>
     [NotNull] [Pure] public static DestinationSearchSettings Default => new (ConnectionType.LAN,
                                                                              DestinationLANSearchSettings.Default,
                                                                              new RSConnectionSettings(1,
                                                                                   new SerialPortSettings(9600, 8,
                                                                                        System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One)));
}

/// <summary>
/// Start and last address default to the same value.
/// </summary>
public record DestinationLANSearchSettings(int LANPort = 1100, string StartIpAddress = "192.168.1.199", string LastIpAddress = "192.168.1.199")
{
     /// <summary>
     /// Setting LANPort to 1100 repeats the parameter default, so this equals new() with all
     /// defaults.
     /// </summary>
     [NotNull] [Pure] public static DestinationLANSearchSettings Default => new () { LANPort = 1100 };
}
