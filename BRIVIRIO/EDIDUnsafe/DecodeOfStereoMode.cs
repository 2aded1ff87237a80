/*
 * Stereo display modes numbered 0 to 6, where 0 means a normal display without stereo.
 */
namespace BRIVIRIO.EDIDUnsafe;

public enum DecodeOfStereoMode
{
  NormalDisplayNoStereo = 0,
  FieldSequentialStereoRight = 1,
  FieldSequentialStereoLeft = 2,
  TwoWayInterleavedStereoRight = 3,
  TwoWayInterleavedStereoLeft = 4,
  FourWayInterleavedStereo = 5,
  SidebySide = 6,
};
