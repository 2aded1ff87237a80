/*
 * Pairs a _3DStructure value with a flag saying whether it is used; Empty returns a new unused
 * instance set to None each time it is read.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public class _3DStructureField
    {
        public bool IsUsed { get; set; }
        public _3DStructure _3DStructure { get; private set; }

        public _3DStructureField(bool isUsed, _3DStructure _3dStructure)
        {
            this.IsUsed = isUsed;
            this._3DStructure = _3dStructure;
        }

        public static _3DStructureField Empty { get => new _3DStructureField(false, _3DStructure.None); }
    }
}
