namespace BRIVIRIO.EDIDUnsafe;

/// <summary>
///   景（ビュー）
///   アスペクト比
/// </summary>
public enum Aspect
{
  /// <summary>
  ///   画面アスペクト比 16:10
  /// </summary>
  Ratio16_10,

  /// <summary>
  ///   画面アスペクト比 4:3
  /// </summary>
  Ratio4_3,

  /// <summary>
  ///   画面アスペクト比 5:4
  /// </summary>
  Ratio5_4,

  /// <summary>
  ///   画面アスペクト比 16:9
  /// </summary>
  Ratio16_9,
}
