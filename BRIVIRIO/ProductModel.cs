namespace BRIVIRIO;

/// <summary>
/// The unit models; a unit names its model by ToID in its version reply. The model picks the
/// form of the EDID commands (EditEDIDCommand).
/// </summary>
public enum ProductModel
{
    Unknown,
    NJR2200,
    DFSシリーズ,
    DFSシリーズ2,
    HDCシリーズ,
    HDC_UHDシリーズ,
    HDC_UHDシリーズ_2,
    HDC_UHDシリーズ_3,
    HDC_UHDシリーズ_4,
    NJRCTBシリーズ,
    ICP401UHDプロシリーズ,
    SHG1U,
    SHG1V,
    SHG1WZ,
    SHM1WZ,
    MDN43CH08,
    MDN43CH08Dp21,
    MDN43FC31,
    PSCレシーバ4K,
    PSCトランスミッタ4K,
}

public static class ProductModelExtension
{
    private static readonly Dictionary<ProductModel, string> IDs = new Dictionary<ProductModel, string>
    {
        { ProductModel.Unknown, "Unknown" },
        { ProductModel.NJR2200, "NJR2200" },
        { ProductModel.DFSシリーズ, "DFS" },
        { ProductModel.DFSシリーズ2, "DFS2" },
        { ProductModel.HDCシリーズ, "HDC" },
        { ProductModel.HDC_UHDシリーズ, "HDC-UHD" },
        { ProductModel.HDC_UHDシリーズ_2, "HDC-UHD2" },
        { ProductModel.HDC_UHDシリーズ_3, "HDC-UHD3" },
        { ProductModel.HDC_UHDシリーズ_4, "HDC-UHD4" },
        { ProductModel.NJRCTBシリーズ, "NJR-CTB" },
        { ProductModel.ICP401UHDプロシリーズ, "ICP401UHD-PRO" },
        { ProductModel.SHG1U, "SHG1U" },
        { ProductModel.SHG1V, "SHG1V" },
        { ProductModel.SHG1WZ, "SHG1WZ" },
        { ProductModel.SHM1WZ, "SHM1WZ" },
        { ProductModel.MDN43CH08, "MDN43CH08" },
        { ProductModel.MDN43CH08Dp21, "MDN43CH08DP21" },
        { ProductModel.MDN43FC31, "MDN43FC31" },
        { ProductModel.PSCレシーバ4K, "PSC-R4K" },
        { ProductModel.PSCトランスミッタ4K, "PSC-T4K" },
    };

    /// <summary>
    /// NJR-series units take an EDID in two 128-byte halves (@GME/@SME); the NJR-CTB series has
    /// its own single-command form.
    /// </summary>
    public static bool IsNJRSeries(this ProductModel model)
    {
        return model == ProductModel.NJR2200;
    }

    public static string ToID(this ProductModel model)
    {
        return IDs[model];
    }

    /// <summary>
    /// The model of an ID; an unknown ID throws ArgumentException.
    /// </summary>
    public static ProductModel Parse(string id)
    {
        foreach (var pair in IDs)
        {
            if (pair.Value == id)
            {
                return pair.Key;
            }
        }
        throw new ArgumentException($"Unknown product ID: {id}");
    }
}

public enum BRIVIRIOCommandErrorCode
{
    Success,
    Internal,
    InvalidCommand,
    UnsupportedError,
}

/// <summary>
/// Splits a unit command or reply ("@EDE,1,1,00,FF") into its parameters.
/// </summary>
public static class StringFormat
{
    /// <summary>
    /// Fills parameters with the comma-separated fields after the command word, trimmed, up to
    /// parameters.Length, and returns how many were filled.
    /// </summary>
    public static int ConvertCommandToParameters(string command, ref string[] parameters)
    {
        if (string.IsNullOrEmpty(command))
        {
            return 0;
        }
        var fields = command.Split(',');
        var count = Math.Min(fields.Length - 1, parameters.Length);
        for (int i = 0; i < count; i++)
        {
            parameters[i] = fields[i + 1].Trim();
        }
        return count;
    }
}
