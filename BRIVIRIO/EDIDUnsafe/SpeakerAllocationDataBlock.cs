/*
 * Serializes the speaker allocation data block as a fixed header byte followed by the three bytes
 * of its SpeakerAllocationGroup Value. The length is a constant because the group always writes
 * exactly three bytes. A registered CTABlock can be asked to recalculate offsets and the checksum,
 * and Dispose removes the block's path from Dispatcher.
 */
using ValnoLio;
using System.Collections.Specialized;

namespace BRIVIRIO.EDIDUnsafe;
/// <summary>
/// ビデオ出力時に再生側が再生可能な音声スピーカーの配置情報を格納するブロック
/// </summary>
public class SpeakerAllocationDataBlock : EDIDBlockItem, IBlockName, IVariableLengthBlock {
    public static string BlockName { get; } = "Speaker Allocation";
    private CTABlock? CTABlock { get; set; } = null;
    public int BlockMinLength { get; } = 4;
    private readonly int DescriptorByteLength = 1;

    /// <summary>
    /// This constructor sets no Value of its own; Create passes SpeakerAllocationGroup.Empty as
    /// initData.
    /// </summary>
    public SpeakerAllocationDataBlock(string id = "", object? initData = null, Predicate<object>? predicate = null, object? defaultValue = null) : base(BlockName + id, initData, predicate, defaultValue) { }

    /// <summary>
    /// Speaker AllocationDataBlsockを生成します。
    /// </summary>
    public static SpeakerAllocationDataBlock Create(string id = "") {
        return new SpeakerAllocationDataBlock(id: id, initData: SpeakerAllocationGroup.Empty);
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
        List<byte> result = new() {
        GetHeaderByte()
       };

        // Valueを変換
        SpeakerAllocationGroup value = (SpeakerAllocationGroup)Value;
        result.AddRange(value.ToBytes());

        return result.ToArray();
    }

    /// <summary>
    /// ヘッダーバイトを計算します。
    /// </summary>
    private byte GetHeaderByte() {
        string tagCode = "100";     //ビット列表現のブロックのタグコード
        string length = "00011";                                //ビット列表現のブロックの長さ
        var result = Convert.ToInt32(tagCode + length, 2);
        // "100" + "00011" is 131 (0x83). GetBytes yields four bytes, and First() takes the
        // low-order one when BitConverter.IsLittleEndian is true.
        return BitConverter.GetBytes(result).First();
    }

    protected override void Dispose(bool disposing) {
        // The disposedValue flag makes a second call do nothing.
        if (!disposedValue) {
            Dispatcher.Remove(GetFullPath());

            disposedValue = true;
        }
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
