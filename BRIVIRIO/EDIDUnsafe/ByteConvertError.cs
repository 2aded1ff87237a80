/*
 * Holds one byte-array conversion error: the byte positions that failed, the property name they
 * belong to, and the bytes found there. The constructor copies both input sequences into read-only
 * collections. CreateAddOffsetPosition builds a new error with every position shifted by the same
 * offset; for example, positions 2 and 3 with offset 8 become 10 and 11, while the name and bytes
 * stay the same.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// バイト配列の変換エラーが起こったときの情報
    /// </summary>
    public class ByteConvertError
    {
        /// <summary>
        /// エラーが起こったバイト配列の位置
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<int> Positions
        { get; private set; }

        /// <summary>
        /// エラーが起こったプロパティの名前
        /// </summary>
        public string PropertyName
        {
            get;
            private set;
        }

        /// <summary>
        /// 不適合なバイト
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<byte> IllegalBytes
        {
            get;
            private set;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="positions">位置</param>
        /// <param name="propertyName">プロパティ名</param>
        public ByteConvertError(IEnumerable<int> positions, string propertyName, List<byte> illegalBytes)
        {
            // ToList makes a new list, so later changes to the caller's sequence do not show up in
            // Positions.
            Positions = new System.Collections.ObjectModel.ReadOnlyCollection<int>(positions.ToList());
            PropertyName = propertyName;
            IllegalBytes = new System.Collections.ObjectModel.ReadOnlyCollection<byte>(illegalBytes.ToList());
        }

        /// <summary>
        /// オフセット分ずらしたバイト位置の指定の生成
        /// </summary>
        public ByteConvertError CreateAddOffsetPosition(int offset)
        {
            // Select is lazy, but the constructor's ToList evaluates it once, so the new error
            // stores fixed shifted positions.
            return new ByteConvertError(Positions.Select(s => s + offset), PropertyName, IllegalBytes.ToList());
        }
    }
}
