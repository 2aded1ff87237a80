using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDID.Application;

/// <summary>
/// Represents the EDID file configuration a screen is supposed to have.
/// </summary>
public record BaseEdid
{
    public BaseEdid(byte[] Edid, BaseEdidInfo Info, DateTime DateTime, string FilePath)
    {
        this.Edid = Edid;
        this.Info = Info;
        this.DateTime = DateTime;
        this.FilePath = FilePath;
    }

    /// <summary>
    /// Actual number of bytes in the Base EDIDv1 may be different depending on the header a screen reports.
    /// </summary>
    public byte[] Edid { get; init; }
    /// <summary>
    /// Info about the observable object.
    /// </summary>
    public BaseEdidInfo Info { get; init; }
    /// <summary>
    /// Time stamp.
    /// </summary>
    public DateTime DateTime { get; init; }
    /// <summary>
    /// Contains the file path, where this EDID was last written to, if it exist. Although it's probably wise to *not* trust this value.
    /// Take for example the work flow where a user exports an EDID.
    /// Saying no to writing it to a file, still saves the EDID into the <see cref="IEdidRepository"/>.
    /// Where its set to the name of the file we exported in the <see cref="EDIDUnsafe.ParsedEdid.Serials"/> section.
    /// </summary>
    public string FilePath { get; init; }

    #region Methods

    /// <summary>
    /// The new record keeps copyEdid.Edid itself, not a copy, so later changes to that array show
    /// up here.
    /// </summary>
    public static BaseEdid Create(CopyEdid copyEdid, string filePath, string caption = "") => new(copyEdid.Edid, new BaseEdidInfo(copyEdid.Name, caption), copyEdid.DateTime, filePath);

    public BaseEdid(BaseEdid baseEdid)
    {
        DateTime = baseEdid.DateTime;
        Info = baseEdid.Info;
        // Copies the bytes so the clone never shares a buffer with the source. Because this
        // replaces the record's copy constructor, `with` expressions also get their own buffer.
        // Info is assigned as is.
        Edid = baseEdid.Edid.AsSpan().ToArray();
        FilePath = baseEdid.FilePath;
    }

    /// <summary>
    /// Hands out the stored array itself, not a copy.
    /// </summary>
    public void Deconstruct(out byte[] Edid, out BaseEdidInfo Info, out DateTime DateTime, out string FilePath)
    {
        Edid = this.Edid;
        Info = this.Info;
        DateTime = this.DateTime;
        FilePath = this.FilePath;
    }

    #endregion
}
