/*
 * Groups a destination-group query and EDID read and write actions in one record.
 */
using BRIVIRIO.EDID.Infrastracture;
using Microsoft.Win32;

namespace EDIDBasicApp;

public record DestinationGroupService(
    DestinationGroupQuery DestinationGroupQuery,
    WriteEdidAction WriteEdidAction,
    ReadEdidAction ReadEdidAction
    );
