namespace BRIVIRIO.EDIDUnsafe;

/// <summary>
/// The values run from 0 to 3 in the order declared, as bits 4 and 3 of the feature byte.
/// </summary>
public enum DisplayType{
  Monochrome,
  RGBColorDisplay,
  NonRGBMultiColorDisplay,
  Undefined,
  RGB888 = RGBColorDisplay
}
