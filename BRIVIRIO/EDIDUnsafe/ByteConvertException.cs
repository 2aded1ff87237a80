/*
 * An exception carrying a ByteConvertError that tells callers which conversion failed; no message
 * is passed to the base Exception.
 */
using System;

namespace BRIVIRIO.EDIDUnsafe
{
    public class ByteConvertException : Exception
    {
        public ByteConvertError Error { get; private set; }
        public ByteConvertException(ByteConvertError error)
        {
            Error = error;
        }
    }
}
