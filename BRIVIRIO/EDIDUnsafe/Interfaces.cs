using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ValnoLio;
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe
{
    public interface IBytesConvertible
    {
        byte[] ToBytes();

    }

    /// <summary>
    /// Items are addressed by an int index; IllegalIndexes lists the indexes whose contents are not
    /// allowed.
    /// </summary>
    public interface IBytesConvertibleItems
    {
        IEnumerable<int> IllegalIndexes();
        IEnumerable<byte> GetBytesOfIndex(int index);
        IEnumerable<int> GetBytePositionsOfIndex(int index);
    }

    public interface IBytesConvertibleProperties
    {

        IEnumerable<int> GetBytePositionOfProperty(string propertyName);
        IEnumerable<byte> GetBytesOfProperty(string propertyName);
    }

    public interface IValidatableValid
    {
        bool ValidateValid();
        IEnumerable<string> IllegalProperties();
    }

    namespace Interface
    {
        /// <summary>
        /// A static abstract member needs .NET 7 or later; implementers build an instance from raw
        /// bytes and return it as object.
        /// </summary>
        interface IEdidBlockItemDescriptor
        {
#if NET7_0_OR_GREATER
            static abstract object Create(params byte[] bytes);
#endif
        }
    }

    public interface ISearchable
    {
        void Subscribe(ISearchable parent, Dispatcher dispatcher);
        string GetFullPath();
    }

    public interface IHasDescrptorCTADataBlock
    {
        EDIDBlockItem this[int index] { get; }
    }


    /// <summary>
    /// BlockMinLength is the smallest length the block can have, because the block's total length
    /// varies.
    /// </summary>
    public interface IVariableLengthBlock
    {
        int BlockMinLength { get; }
    }

}
