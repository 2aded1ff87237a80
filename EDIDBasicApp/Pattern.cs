namespace EDIDBasicApp;

/// <summary>
/// The "pattern" values of copy_number.json: how a product's copy numbers are limited.
/// </summary>
internal static class Pattern
{
    /// <summary>
    /// Copy numbers 1 to the given number.
    /// </summary>
    public const int Value1 = 1;

    /// <summary>
    /// NJR-CTB inputs 1 to the given number.
    /// </summary>
    public const int Value2 = 2;
}
