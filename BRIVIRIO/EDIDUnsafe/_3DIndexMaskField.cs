/*
 * Pairs a _3DIndexMask flag set with an IsUsed switch; Empty builds a new unused field holding
 * _3DIndexMask.None on each access.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public class _3DIndexMaskField
    {
        public bool IsUsed { get; private set; }

        public _3DIndexMask _3DIndexMask { get; private set; }

        public _3DIndexMaskField(bool isUsed, _3DIndexMask _3dIndexMask)
        {
            IsUsed = isUsed;
            _3DIndexMask = _3dIndexMask;
        }

        public static _3DIndexMaskField Empty { get => new _3DIndexMaskField(false, _3DIndexMask.None); }
    }
}
