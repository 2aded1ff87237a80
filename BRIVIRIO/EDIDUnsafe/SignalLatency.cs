/*
 * Holds one video latency byte and one audio latency byte. Create reads the first two bytes and
 * marks the object used. Empty is unused with zeros. ToBytes writes both bytes back whatever
 * IsUsed holds.
 */
namespace BRIVIRIO.EDIDUnsafe;

public class SignalLatency : IBytesConvertible {
    public bool IsUsed { get; private set; }
    public int Video { get; private set; }
    public int Audio { get; private set; }

    public SignalLatency(bool isUsed, int video = default, int audio = default) {
        IsUsed = isUsed;
        Video = video;
        Audio = audio;
    }

    /// <summary>
    /// ビット配列からSignalLatencyオブジェクトを生成します。
    /// </summary>
    public static SignalLatency Create(byte[] bytes) {
        int video = bytes[0];
        int audio = bytes[1];

        return new SignalLatency(true, video, audio);
    }

    /// <summary>
    /// SignalLatencyをビット配列に変換します。
    /// </summary>
    public byte[] ToBytes() {
        List<byte> bytes = [];

        // The casts keep only the low 8 bits, so a value above 255 wraps.
        byte video = (byte)Video;
        byte audio = (byte)Audio;

        bytes.Add(video);
        bytes.Add(audio);

        return bytes.ToArray();
    }

    /// <summary>
    /// SignalLatencyの初期値を取得します。
    /// </summary>
    public static SignalLatency Empty => new(false);
}
