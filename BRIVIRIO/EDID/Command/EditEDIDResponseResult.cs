/*
 * Immutable record pairing a received command result with a dispatch-completed flag.
 */
using BRIVIRIO.Command;

namespace BRIVIRIO.EDID.Command
{
    public record EditEDIDResponseResult(ReceivedBRIVIRIOCommandResult ReceivedBRIVIRIOCommandResult, bool DispatchEdidCompleted);
}
