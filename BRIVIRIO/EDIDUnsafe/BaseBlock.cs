/*
 * Assembles a base EDID block from ten child blocks, created in Initialize, and treats them as one
 * unit. Subscribe hooks each child to this block and a shared Dispatcher. GetValue searches the
 * children in a fixed order for a named value, and ToBytes concatenates their bytes in that same
 * order. Before serializing, ToBytes recomputes the checksum from every child except the checksum
 * block and sends it through the Dispatcher to the checksum block's path, so the checksum changes
 * by dispatch rather than by direct assignment. Once SetEventHandler has run, changes to the
 * extension flag block are forwarded to ExtensionFlagChanged listeners.
 */
using ValnoLio;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class BaseBlock : EDIDBlockItem, IBlockName
    {
        public static string BlockName { get; } = "BaseBlock";
        public override string Tag { get; protected set; } = "BaseBlock";
        public EDIDBlockItem HeaderBlock { get; private set; }
        public EDIDBlockItem ProductIdentificationBlock { get; private set; }
        public EDIDBlockItem EDIDStructureBlock  { get; private set; }
        public EDIDBlockItem BasicDisplayParametersBlock { get; private set; }
        public EDIDBlockItem PhotophorBlock { get; private set; }
        public EDIDBlockItem EstablishedTimingsBlock { get; private set; }
        public EDIDBlockItem StandardTimingsBlock { get; private set; }
        /// <summary>
        /// Holds a list of descriptors rather than a single store; Initialize fills it with four
        /// empty ones.
        /// </summary>
        public DetailedTimingDescription DetailedTimingDescriptionBlock { get; private set; }
        public EDIDBlockItem ExtensionFlagBlock { get; private set; }
        public EDIDBlockItem CheckSumBlock { get; private set; }

        /// <summary>
        /// Raised with the extension flag block's original sender and arguments after
        /// SetEventHandler has attached OnChangedExtensionFlag.
        /// </summary>
        public event EventHandler? ExtensionFlagChanged;

        public BaseBlock() : base(BlockName, null, null, null) 
        {
            Initialize();
        }

        /// <summary>
        /// The base subscribes first, then each child with this block as its parent, so every
        /// child's full path is built under this block's path.
        /// </summary>
        public override void Subscribe(ISearchable parent, Dispatcher dispatcher)
        {
            base.Subscribe(parent, dispatcher);
            HeaderBlock.Subscribe(this, dispatcher);
            EDIDStructureBlock.Subscribe(this, dispatcher);
            ProductIdentificationBlock.Subscribe(this, dispatcher);
            BasicDisplayParametersBlock.Subscribe(this, dispatcher);
            PhotophorBlock.Subscribe(this, dispatcher);
            EstablishedTimingsBlock.Subscribe(this, dispatcher);
            StandardTimingsBlock.Subscribe(this, dispatcher);
            DetailedTimingDescriptionBlock.Subscribe(this, dispatcher);
            ExtensionFlagBlock.Subscribe(this, dispatcher);
            CheckSumBlock.Subscribe(this, dispatcher);
        }

        /// <summary>
        /// Hides the base GetValue. It asks each child in serialization order and returns the first
        /// non-null value, so if two children answer the same name, the earlier one wins. A null
        /// result means no child matched.
        /// </summary>
        public new object? GetValue(string blockName)
        {
            object? value = HeaderBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = ProductIdentificationBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = EDIDStructureBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = BasicDisplayParametersBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = PhotophorBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = EstablishedTimingsBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = StandardTimingsBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = DetailedTimingDescriptionBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = ExtensionFlagBlock.GetValue(blockName);
            if (value is not null) { return value; }

            value = CheckSumBlock.GetValue(blockName);
            if (value is not null) { return value; }

            return null;
        }

        /// <summary>
        /// The checksum is refreshed first, from the bytes of every other child, and only then are
        /// the blocks concatenated, ending with the checksum block.
        /// </summary>
        public override byte[] ToBytes()
        {
            AutoCalculateCheckSum();
            var bytes = new List<byte>();
            bytes.AddRange(HeaderBlock.ToBytes());
            bytes.AddRange(ProductIdentificationBlock.ToBytes());
            bytes.AddRange(EDIDStructureBlock.ToBytes());
            bytes.AddRange(BasicDisplayParametersBlock.ToBytes());
            bytes.AddRange(PhotophorBlock.ToBytes());
            bytes.AddRange(EstablishedTimingsBlock.ToBytes());
            bytes.AddRange(StandardTimingsBlock.ToBytes());
            bytes.AddRange(DetailedTimingDescriptionBlock.ToBytes());
            bytes.AddRange(ExtensionFlagBlock.ToBytes());
            bytes.AddRange(CheckSumBlock.ToBytes());

            return bytes.ToArray();   
        }
        /// <summary>
        /// Wraps the computed value in a CheckSum and dispatches it to the checksum block's full
        /// path instead of setting it directly, using the Dispatcher property this class inherits.
        /// </summary>
        public void AutoCalculateCheckSum()
        {
            var checkSum = new CheckSum(CalculationCheckSum());
            var path = CheckSumBlock.GetFullPath();
            Dispatcher.Dispatch(path, checkSum);
        }
        /// <summary>
        /// Attaches the forwarder to the extension flag block; attaching it a second time would
        /// forward each change twice.
        /// </summary>
        private void SetEventHandler()
        {
            ExtensionFlagBlock.ValueChanged += OnChangedExtensionFlag;
        }
        private void OnChangedExtensionFlag(object? sender, EventArgs e)
        {
            if(ExtensionFlagChanged is not null)
            {
                ExtensionFlagChanged(sender, e);
            }
        }
        /// <summary>
        /// Each child store starts from its empty default. The four detailed timing descriptors are
        /// added while DetailedTimingDescription has no parent yet, so its CTA length check does
        /// nothing here.
        /// </summary>
        private void Initialize()
        {
            HeaderBlock = BaseBlockHeader.CreateStore();
            ProductIdentificationBlock = ProductIdentification.CreateStore();
            EDIDStructureBlock = EDIDStructure.CreateStore();
            BasicDisplayParametersBlock = BasicDisplayParameter.CreateStore();
            PhotophorBlock = Photophor.CreateStore();
            EstablishedTimingsBlock = EstablishedTimingGroup.CreateStore();
            StandardTimingsBlock = StandardTimingGroup.CreateStore();
            DetailedTimingDescriptionBlock = new DetailedTimingDescription();
            for (int i = 1; i <= 4; i++)
            {
                DetailedTimingDescriptionBlock.Add();
            }
            ExtensionFlagBlock = ExtensionFlag.CreateStore();
            CheckSumBlock = CheckSum.CreateStore();
        }
        /// <summary>
        /// Returns the value that brings the byte sum up to a multiple of 256. Example: a sum of
        /// 4660 gives 4660 % 256 = 52 and 256 - 52 = 204, and 4660 + 204 = 4864 = 19 * 256.
        /// </summary>
        private int CalculationCheckSum()
        {
            var bytes = GetBytesExceptChecksum();
            // Writes the summed bytes to the console as comma-separated hex pairs, such as 0A,1B.
            Console.WriteLine(BitConverter.ToString(bytes).Replace("-", ","));
            var calc = bytes.Select(s=> (int)s).Sum();
            // The outer % 256 turns a sum already divisible by 256 into 0 instead of 256, keeping
            // the result within one byte.
            return (256 - (calc % 256)) % 256;
        }
        /// <summary>
        /// Uses the same order as ToBytes but stops before the checksum block, so the checksum
        /// never includes its own byte.
        /// </summary>
        private byte[] GetBytesExceptChecksum()
        {
            var header = HeaderBlock.ToBytes();
            var product = ProductIdentificationBlock.ToBytes();
            var structure = EDIDStructureBlock.ToBytes();
            var basicDisplayParameter = BasicDisplayParametersBlock.ToBytes();
            var photophor = PhotophorBlock.ToBytes();
            var establish = EstablishedTimingsBlock.ToBytes();
            var standard = StandardTimingsBlock.ToBytes();
            var detail = DetailedTimingDescriptionBlock.ToBytes();
            var extension = ExtensionFlagBlock.ToBytes();

            var bytes = new List<byte>();
            bytes.AddRange(header);
            bytes.AddRange(product);
            bytes.AddRange(structure);
            bytes.AddRange(basicDisplayParameter);
            bytes.AddRange(photophor);
            bytes.AddRange(establish);
            bytes.AddRange(standard);
            bytes.AddRange(detail);
            bytes.AddRange(extension);
            return bytes.ToArray();

        }
    }
}
