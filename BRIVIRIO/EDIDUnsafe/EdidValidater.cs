/*
 * Checks raw EDID bytes in order and returns the first error found, or null when all checks pass.
 * Length is checked first, since only 128 or 256 bytes are accepted. The base block validator runs
 * next, and for 256 bytes only, the CTA block validator runs as well.
 */
using BRIVIRIO.EDIDUnsafe.Loader;

namespace BRIVIRIO.EDIDUnsafe
{
    public class EdidValidater
    {
        private BaseBlockValidater BaseBlockValidater { get; set; } = new BaseBlockValidater();
        private CTABlockValidater CTABlockValidater { get; set; } = new CTABlockValidater();

        public ByteConvertError ValidateEDIDBytes(byte[] edidBytes)
        {
            ByteConvertError error = null;

            error = ValidateBytesLength(edidBytes);
            if (error != null)
            { return error; }

            error = BaseBlockValidater.ValidateBytes(edidBytes);
            if (error != null) { return error; }

            // At this point error is null, so a 128-byte array passes without any extension check.
            if (edidBytes.Length != 256)
            {
                return error;
            }

            error = CTABlockValidater.ValidateBytes(edidBytes);
            if (error != null) { return error; }

            return null;
        }

        private ByteConvertError ValidateBytesLength(byte[] edidBytes)
        {
            if (edidBytes.Length == 128
                || edidBytes.Length == 256)
            {
                return null;
            }

            if (edidBytes.Length < 256)
            {
                // The reported position is the actual length, for example 200 for a 200-byte
                // array.
                return new ByteConvertError(new List<int>() { edidBytes.Length }, string.Empty, new List<byte>() { 0x00 });
            }
            // Anything longer than 256 bytes reports 257, one past the largest accepted size,
            // whatever its real length.
            return new ByteConvertError(new List<int>() { 256 + 1 }, string.Empty, new List<byte>() { 0x00 });
        }
    }
}
