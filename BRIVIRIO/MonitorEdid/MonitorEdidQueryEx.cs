using System.Collections.ObjectModel;
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDIDUnsafe;
using Microsoft.Win32;

namespace BRIVIRIO.MonitorEdid;

/// <summary>
/// An attached monitor's EDID and the name its monitor-name descriptor gives.
/// </summary>
public record MonitorEdidInfo(string MonitorName, byte[] Edid);

public static class MonitorEdidQueryEx
{
    private const string DisplayKey = @"SYSTEM\CurrentControlSet\Enum\DISPLAY";

    /// <summary>
    /// The EDIDs Windows keeps for the monitors, under
    /// HKLM\SYSTEM\CurrentControlSet\Enum\DISPLAY\&lt;model&gt;\&lt;instance&gt;\Device Parameters\EDID.
    /// An EDID that does not load is passed over.
    /// </summary>
    public static ReadOnlyCollection<MonitorEdidInfo> GetEdidInfoGroup()
    {
        var group = new List<MonitorEdidInfo>();
        using var display = Registry.LocalMachine.OpenSubKey(DisplayKey);
        if (display == null)
        {
            return group.AsReadOnly();
        }
        foreach (var model in display.GetSubKeyNames())
        {
            using var modelKey = display.OpenSubKey(model);
            foreach (var instance in modelKey?.GetSubKeyNames() ?? new string[0])
            {
                using var parameters = modelKey.OpenSubKey(instance + @"\Device Parameters");
                if (parameters?.GetValue("EDID") is not byte[] edid)
                {
                    continue;
                }
                try
                {
                    group.Add(new MonitorEdidInfo(MonitorNameExtractor.Extract(edid), edid));
                }
                catch (ByteConvertException)
                {
                }
            }
        }
        return group.AsReadOnly();
    }
}
