/*
 * Serializes the HDMI Forum vendor-specific data block as a header byte, three fixed OUI bytes and
 * then the bytes of its HDMIForumVendorSpecific Value. The header length is recomputed from the
 * value on every call. A CTABlock can be registered so that the change handler can ask it to
 * recalculate offsets and then the checksum.
 */
using ValnoLio;
using System.Collections.Specialized;

namespace BRIVIRIO.EDIDUnsafe;
/// <summary>
/// HDMI Forum Vendor Specificの規格に基づく情報を格納するブロック
/// </summary>
public class HDMIForumVendorSpecificBlock : EDIDBlockItem, IBlockName, IVariableLengthBlock {
    public static string BlockName { get; } = "HDMI Forum Vendor Specific";
    private CTABlock? CTABlock { get; set; } = null;
    public int BlockMinLength { get; } = 13;
    private readonly int DescriptorByteLength = 1;

    public HDMIForumVendorSpecificBlock(string id = "") : base(BlockName + id, null, null, default) {
        // The base class receives no initial data, so the empty value is set here.
        Value = HDMIForumVendorSpecific.Empty;
    }

    /// <summary>
    /// HDMIForumVendorSpecificBlockを生成します。
    /// </summary>
    public static HDMIForumVendorSpecificBlock Create(string id = "") {
        return new HDMIForumVendorSpecificBlock(id: id);
    }

    /// <summary>
    /// CTABlockを登録します。
    /// </summary>
    public void SubscribeCTABlock(CTABlock ctaBlock) {
        CTABlock = ctaBlock;
    }

    /// <summary>
    /// バイト列に変換します。
    /// </summary>
    public override byte[] ToBytes() {
        List<byte> result = [];

        // ヘッダーバイトの計算	
        result.Add(GetHeaderByte());

        //OUI
        result.AddRange([216, 93, 196]);

        //Valueを変換
        HDMIForumVendorSpecific value = (HDMIForumVendorSpecific)Value;
        result.AddRange(value.ToBytes());

        return result.ToArray();
    }

    /// <summary>
    /// ヘッダーバイトを計算します。
    /// </summary>
    private byte GetHeaderByte() {
        string tagCode = "011";                 //ビット列表現のブロックのタグコード
        // The length counts the three OUI bytes plus the payload but not the header. For example,
        // the empty value's 4 bytes give 7, and "01100111" = 103. A length over 31 needs more than
        // 5 digits, and Convert.ToByte then throws OverflowException.
        string length = Convert.ToString(((HDMIForumVendorSpecific)Value).ToBytes().Length + 3, 2).PadLeft(5, '0');  //ビット列表現のブロックの長さ
        return Convert.ToByte(tagCode + length, 2);
    }

    private void OnCalculationCTABlock(object? sender, NotifyCollectionChangedEventArgs e) {
        // 情報の登録がなければ処理しない
        if (CTABlock == null) {
            return;
        }

        // IByteConvertible
        CTABlock.AutoCalculateByteNumberOffset();

        //チェックサム
        CTABlock.AutoCalculateCheckSum();
    }
}
