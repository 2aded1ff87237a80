/*
 * Bit flags for DSC support on bits 0 to 3, 6 and 7; None is all zero.
 */
using System;

namespace BRIVIRIO.EDIDUnsafe;

[Flags]
public enum DSCParameter
{
  None         = 0, // 全ビット0
  DSC10bpc     = 1 << 0,
  DSC12bpc     = 1 << 1,
  DSC16bpc     = 1 << 2,
  DSCAllbpp    = 1 << 3,
  DSCNative420 = 1 << 6,
  DSC1p2       = 1 << 7
}
