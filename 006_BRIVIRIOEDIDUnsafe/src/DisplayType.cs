namespace BRIVIRIO.EDIDUnsafe;

/// <summary>
/// The values run from 0 to 2 in the order declared.
/// </summary>
public enum DisplayType{
  Monochrome,
  RGBColorDisplay,
  NonRGBMultiColorDisplay,
  RGB888 = RGBColorDisplay
}
