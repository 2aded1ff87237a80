/*
 * Kinds a detailed timing descriptor can take, numbered 0 through Reserved at 4.
 */
namespace BRIVIRIO.EDIDUnsafe;

public enum DetailedTimingDescriptionType
{
  DetailedTimingDefinition,
  MonitorName, 
  MonitorRangeLimits,
  SerialNumber, 
  Reserved
};
