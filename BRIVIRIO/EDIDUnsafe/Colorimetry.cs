/*
 * Bit flags, one per bit from 0 to 12, so several colorimetry and MD entries combine in one value;
 * None means none.
 */
using System;

namespace BRIVIRIO.EDIDUnsafe;

[Flags]
public enum Colorimetry
{
  None   = 0,   // 予約ビット
  xvYCC601 = 1 << 0, 
  xvYCC709 = 1 << 1, 
  sYCC601  = 1 << 2, 
  op601    = 1 << 3, 
  opRGB    = 1 << 4, 
  BT2020cYCC = 1 << 5, 
  BT2020YCC  = 1 << 6, 
  BT2020RGB  = 1 << 7,
  DCI_P3   = 1 << 8,
  MD0      = 1 << 9,
  MD1      = 1 << 10,
  MD2      = 1 << 11,
  MD3      = 1 << 12,
}
