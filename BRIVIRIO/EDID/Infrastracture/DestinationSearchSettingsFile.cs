using System;
using BRIVIRIO.IO;
using System.Runtime.Serialization;
using System.IO.Ports;

namespace BRIVIRIO.EDID.Infrastracture;

[DataContract]
public record DestinationSearchSettingsFile {
    [DataMember]
    public ConnectionType ConnectionType { get; private set; }
    [DataMember]
    public string StartIp { get; private set; } = "192.168.1.199";
    [DataMember]
    public string EndIp { get; private set; } = "192.168.1.199";
    [DataMember]
    public int PortNumber { get; private set; } = 1100;
    [DataMember]
    public int ComPort { get; private set; }
    [DataMember]
    public int BaudRate { get; private set; }
    [DataMember]
    public int DataBits { get; private set; }
    [DataMember]
    public Parity Parity { get; private set; }
    [DataMember]
    public StopBits StopBits { get; private set; }

    public DestinationSearchSettingsFile(DestinationSearchSettings connectionSettings) {
        ConnectionType = connectionSettings.ConnectionType;
        string? startIpAddress = connectionSettings.LANSearchSettings.StartIpAddress;
        string? lastIpAddress = connectionSettings.LANSearchSettings.LastIpAddress;
        // A null or empty source address keeps the initializer default instead of storing a blank.
        if(!string.IsNullOrEmpty(startIpAddress)) {
            StartIp = startIpAddress;
        }
        if(!string.IsNullOrEmpty(lastIpAddress)) {
            EndIp = lastIpAddress;
        }
        PortNumber = connectionSettings.LANSearchSettings.LANPort;

        ComPort = connectionSettings.RSConnectionSettings.ComPort;
        BaudRate = connectionSettings.RSConnectionSettings.Settings.BaudRate;
        DataBits = connectionSettings.RSConnectionSettings.Settings.DataBits;
        Parity = connectionSettings.RSConnectionSettings.Settings.Parity;
        StopBits = connectionSettings.RSConnectionSettings.Settings.StopBits;
    }

    public DestinationSearchSettings GetSettings() {
        // Initializers do not run when a data-contract serializer creates the object, so a missing
        // address can arrive as null here; this repeats the fallback.
        string startIpAddress = !string.IsNullOrEmpty(StartIp) ? StartIp : "192.168.1.199";
        string lastIpAddress = !string.IsNullOrEmpty(EndIp) ? EndIp : "192.168.1.199";

        // The numeric and serial values pass through unchecked, so a stored 0 is returned as 0.
        return new DestinationSearchSettings(ConnectionType, new DestinationLANSearchSettings(PortNumber, startIpAddress, lastIpAddress), new RSConnectionSettings(ComPort, new SerialPortSettings(BaudRate, DataBits, Parity, StopBits)));
    }


}
