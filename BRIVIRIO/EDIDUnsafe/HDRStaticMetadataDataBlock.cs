/*
 * Serializes the HDR static metadata data block as a header byte, an extended tag byte and the
 * bytes of its HDRStaticMetadata Value. The header length is derived from the value on every call.
 * A registered CTABlock can be asked from the change handler to recalculate offsets and the
 * checksum.
 */
using ValnoLio;
using System.Collections.Specialized;

namespace BRIVIRIO.EDIDUnsafe;
/// <summary>
/// HDR Static Metadataのデータブロックの規格に基づく情報を格納するブロック
/// </summary>
public class HDRStaticMetadataDataBlock : EDIDBlockItem, IBlockName, IVariableLengthBlock {
    public static string BlockName { get; } = "HDR Static Metadata";
    private CTABlock? CTABlock { get; set; } = null;
    public int BlockMinLength { get; } = 4;
    private readonly int DescriptorByteLength = 1;

    public HDRStaticMetadataDataBlock(string id = "", object? initData = null, Predicate<object>? predicate = null, object? defaultValue = null) : base(BlockName + id, initData, predicate, defaultValue) {
        // Only a null initData gets the empty default here. Create always passes one, so both
        // paths start with HDRStaticMetadata.Empty.
        if (initData == null) {
            Value = HDRStaticMetadata.Empty;
        }
    }

    /// <summary>
    /// HDRStaticMetadataDataBlockを生成します。
    /// </summary>
    public static HDRStaticMetadataDataBlock Create(string id = "") {
        return new HDRStaticMetadataDataBlock(id: id, initData: HDRStaticMetadata.Empty);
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

        // ヘッダーバイトの計算	
        byte headerByte = GetHeaderByte();

        //Extensionのタグコード
        byte extendedTagCode = (byte)DataBlockTag.EXTENDED_6;
        List<byte> result = [headerByte, extendedTagCode];

        // Valueを変換
        HDRStaticMetadata value = (HDRStaticMetadata)Value;
        result.AddRange(value.ToBytes());

        return result.ToArray();
    }

    /// <summary>
    /// ヘッダーバイトを計算します。
    /// </summary>
    private byte GetHeaderByte() {
        string tagCode = "111";                 //ビット列表現のブロックのタグコード
        // The length covers the extended tag byte plus the payload. For example, the empty value's
        // 5 bytes give 6, and "11100110" = 230. Above 31 the string has more than 8 digits, and
        // Convert.ToByte throws OverflowException.
        string length = Convert.ToString(((HDRStaticMetadata)Value).ToBytes().Length + 1, 2).PadLeft(5, '0');  //ビット列表現のブロックの長さ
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
