namespace BRIVIRIO.Command;

/// <summary>
/// A reply received from a unit and what it meant.
/// </summary>
public record ReceivedBRIVIRIOCommandResult(string Command, BRIVIRIOCommandErrorCode ErrorCode);
