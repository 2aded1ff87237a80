/*
 * Holds eight standard timing entries and converts them as one block: Create cuts the input into
 * two-byte pieces for StandardTiming.Create, and ToBytes joins each entry's bytes in slot order.
 * Validation is passed on to each entry's ValidateValid. IllegalIndexes reports the failing slots
 * by index, while IllegalProperties reports only the whole list by name. GetBytePositionsOfIndex
 * finds a slot's offset by adding up the encoded lengths of the earlier slots, so the positions
 * follow the same order as ToBytes.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// 標準ディスプレイ設定の配列
    /// </summary>
    public class StandardTimingGroup : IBytesConvertible, IValidatableValid, IBytesConvertibleItems, IBlockName
    {
        /// <summary>
        /// 標準ディスプレイ設定のリストの取得
        /// </summary>
        private List<StandardTiming> StandardTimings { get; set; }

        /// <summary>
        /// 各標準ディスプレイ設定の取得
        /// </summary>
        public StandardTiming this[int index]
        {
            // The index is zero-based over the eight slots; an index outside 0..7 makes the list
            // indexer throw ArgumentOutOfRangeException.
            get => StandardTimings[index];
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="standardTimings">標準ディスプレイ設定の配列</param>
        public StandardTimingGroup(params StandardTiming[] standardTimings)
        {
            // Exactly eight timings are required; Create and Empty both supply eight.
            if (standardTimings.Length != 8)
            {
                throw new ArgumentException();
            }

            // The array's items are copied into a new list, so later changes to the caller's array
            // slots do not affect this group, though the StandardTiming objects themselves are
            // shared.
            StandardTimings = new List<StandardTiming>();
            StandardTimings.AddRange(standardTimings);
        }

        /// <summary>
        /// バイト配列に変換
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> result = new List<byte>();
            foreach (var item in StandardTimings)
            {
                // Bytes are appended in slot order, which Create and GetBytePositionsOfIndex both
                // depend on.
                result.AddRange(item.ToBytes());
            }

            return result.ToArray();
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        public static StandardTimingGroup Create(byte[] bytes)
        {
            var standardTimings = new List<StandardTiming>();
            // Slot i takes the two bytes starting at offset (i - 1) * 2, so 16 bytes cover all
            // eight slots.
            for (int i = 1; i <= 8; i++)
            {
                int first = (i - 1) * 2;
                standardTimings.Add(StandardTiming.Create(bytes.Skip(first).Take(2).ToArray()));
            }

            return new StandardTimingGroup(standardTimings.ToArray());
        }

        /// <summary>
        /// 格納用に生成
        /// </summary>
        public static EDIDBlockItem CreateStore()
        {
            return new EDIDBlockItem(BlockName, StandardTimingGroup.Empty, null, null);
        }

        public bool ValidateValid()
        {
            foreach (var item in StandardTimings)
            {
                // Stops at the first invalid slot; IllegalIndexes reports every failing slot
                // instead.
                if (!item.ValidateValid())
                {
                    return false;
                }
            }

            return true;
        }

        public IEnumerable<string> IllegalProperties()
        {
            // Reports the private list's name rather than which slots failed, so a caller that
            // needs the slots uses IllegalIndexes.
            return ValidateValid() ? new List<string>() : new List<string> { nameof(StandardTimings) };
        }

        public IEnumerable<int> IllegalIndexes()
        {
            List<int> list = new List<int>();
            for (int i = 0; i <= StandardTimings.Count - 1; i++)
            {
                if (!StandardTimings[i].ValidateValid())
                {
                    list.Add(i);
                }
            }

            return list;
        }

        public IEnumerable<byte> GetBytesOfIndex(int index)
        {
            List<byte> list = new List<byte>();
            list.AddRange(StandardTimings[index].ToBytes());
            return list;
        }

        public IEnumerable<int> GetBytePositionsOfIndex(int index)
        {
            List<int> list = new List<int>();

            int first = 0;
            // Every timing encodes to two bytes, so index 3 gives positions 6 and 7.
            for (int i = 0; i <= index - 1; i++)
            {
                first += StandardTimings[i].ToBytes().Length;
            }

            // The range length comes from the slot's own encoding, so these positions cover
            // exactly the bytes GetBytesOfIndex returns for the same index.
            list.AddRange(Enumerable.Range(first, StandardTimings[index].ToBytes().Length));
            return list;
        }

        /// <summary>
        /// 空
        /// </summary>
        public static StandardTimingGroup Empty
        {
            get
            {
                // A new group is built on each read, so changing one returned value never alters
                // another.
                return new StandardTimingGroup(new StandardTiming[] { StandardTiming.Empty, StandardTiming.Empty, StandardTiming.Empty, StandardTiming.Empty,
                    StandardTiming.Empty, StandardTiming.Empty, StandardTiming.Empty, StandardTiming.Empty });
            }
        }

        public static string BlockName { get; } = "StandardTimings";
    }
}
