/*
 * Bit flags for CNC that combine with |; None means no bit is set.
 */
using System;

namespace BRIVIRIO.EDIDUnsafe;

[Flags]
public enum CNC
{
  None         = 0,   // CNCビットがなし（予約）
  Graphics     = 1,
  Photo        = 2,
  Cinema       = 4,
  Game         = 8
}
