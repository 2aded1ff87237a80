namespace BRIVIRIO.EDIDUnsafe
{
    public interface IBlockName
    {
        /// <summary>
        /// A static property in the interface, so implementers declare their own static BlockName
        /// to be used in constructor base calls.
        /// </summary>
#if NET7_0_OR_GREATER
        public static string BlockName { get; }
#endif
    }
}
