/*
 * Data block kinds chosen from a header's tag bits, with Reserved for unmatched tags.
 */
namespace BRIVIRIO.EDIDUnsafe;

public enum CTADataBlockTagCode
{
  AudioData,
  VideoData,
  VendorSpecific,
  SpeakerAllocation,
  ExtensionCode,
  Reserved
}
