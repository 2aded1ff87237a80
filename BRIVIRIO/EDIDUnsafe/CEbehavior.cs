namespace BRIVIRIO.EDIDUnsafe;

/// <summary>
/// The values run from 0 to 3 in the order declared.
/// </summary>
public enum CEbehavior
{
  /// <summary>
  ///   CE非対応
  /// </summary>
  NotSupported,   
  /// <summary>
  ///   常にオーバースキャン
  /// </summary>
  AlwaysOverScaned,
  /// <summary>
  ///   常にアンダースキャン
  /// </summary>
  AlwaysUnderScanned,
  /// <summary>
  ///   CE/ITの両方ともにアンダースキャン
  /// </summary>
  SupportedBoth             
}
