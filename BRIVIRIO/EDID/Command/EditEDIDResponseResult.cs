using BRIVIRIO.Command;

namespace BRIVIRIO.EDID.Command
{
    /// <summary>
    /// Record equality compares both members, so identical replies with different completion flags
    /// are unequal.
    /// </summary>
    public record EditEDIDResponseResult(ReceivedBRIVIRIOCommandResult ReceivedBRIVIRIOCommandResult, bool DispatchEdidCompleted)
    {
        public ReceivedBRIVIRIOCommandResult ReceivedBRIVIRIOCommandResult { get; init; } = ReceivedBRIVIRIOCommandResult;
        public bool DispatchEdidCompleted { get; init; } = DispatchEdidCompleted;
    }
}
