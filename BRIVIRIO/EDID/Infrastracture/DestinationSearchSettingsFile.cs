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

    public DestinationSearchSettingsFile(DestinationSearchSettings ConnectionSettings) {
        ConnectionType = ConnectionSettings.ConnectionType;
        String? StartIpAddress = ConnectionSettings.LANSearchSettings.StartIpAddress;
        String? LastIpAddress = ConnectionSettings.LANSearchSettings.LastIpAddress;
        // A null or empty address keeps the initializer default instead of being saved blank.
        if(!string.IsNullOrEmpty(StartIpAddress)) {
            StartIp = StartIpAddress;
        }
        if(!string.IsNullOrEmpty(LastIpAddress)) {
            EndIp = LastIpAddress;
        }
        // Copied as is, so a zero port replaces the 1100 default.
        PortNumber = ConnectionSettings.LANSearchSettings.LANPort;

        // Serial values are stored whatever ConnectionType is, so both LAN and serial settings
        // survive switching type.
        ComPort = ConnectionSettings.RSConnectionSettings.ComPort;
        BaudRate = ConnectionSettings.RSConnectionSettings.Settings.BaudRate;
        DataBits = ConnectionSettings.RSConnectionSettings.Settings.DataBits;
        Parity = ConnectionSettings.RSConnectionSettings.Settings.Parity;
        StopBits = ConnectionSettings.RSConnectionSettings.Settings.StopBits;
    }

    public DestinationSearchSettings GetSettings() {
        // Deserialization by DataContractSerializer runs neither constructors nor field
        // initializers, so a missing or empty saved address arrives as null or empty here and
        // falls back to the default.
        String StartIpAddress = !string.IsNullOrEmpty(StartIp) ? StartIp : "192.168.1.199";
        String LastIpAddress = !string.IsNullOrEmpty(EndIp) ? EndIp : "192.168.1.199";

        return new DestinationSearchSettings(ConnectionType, new DestinationLANSearchSettings(PortNumber, StartIpAddress, LastIpAddress), new RSConnectionSettings(ComPort, new SerialPortSettings(BaudRate, DataBits, Parity, StopBits)));
    }


}
