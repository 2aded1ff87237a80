/*
 * Root of the block tree, holding the base block and one CTA block. It subscribes both children to
 * a dispatcher under itself, serializes them in the order base then CTA, and looks up values by
 * block name in that same order.
 */
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe
{
    public class EDIDBlock : EDIDBlockItem
    {
        public BaseBlock Base { get; private set; }
        public CTABlock CTA { get; private set; }
        public override string Tag { get; protected set; } = "EDID";


        private EDIDBlock(BaseBlock baseBlock, CTABlock ctaBlock) :
            base("EDID")
        {
            Base = baseBlock;
            CTA = ctaBlock;
        }

        // Parentが自身なので状態を上書きする
        public override void Subscribe(ISearchable parent, Dispatcher dispatcher)
        {
            Base.Subscribe(this, dispatcher);
            CTA.Subscribe(this, dispatcher);
        }

        public static EDIDBlock Create()
        {
            var baseBlock = new BaseBlock();
            // CTAブロックが必ずあるという前提で** 
            var ctaBlock = new CTABlock();

            return new EDIDBlock(baseBlock, ctaBlock);
        }

        /// <summary>
        /// Base is searched first, so a name found in both blocks returns the Base value; a null
        /// result means neither block had it.
        /// </summary>
        public object? GetValue(string blockName)
        {
            var obj = this.Base.GetValue(blockName);
            if(obj is not null) { return obj; }
            obj = this.CTA.GetValue(blockName);
            return obj;
        }

        public override byte[] ToBytes()
        {
            var bytes = new List<byte>();
            bytes.AddRange(Base.ToBytes());
            bytes.AddRange(CTA.ToBytes());
            return bytes.ToArray();
        }

        public bool IsUsedCTABlock
        {
            get
            {
                if (Base is null) { return false; }
                if (CTA is null) { return false; }
                // Byte 126 of the base block is the EDID extension count, so the CTA block counts
                // as in use only when exactly one extension is declared.
                if(Base!.ToBytes()[126] != 1) { return false; }
                return true;
            }
        }

        private bool _IsUsedCTABlock { get; set; }
    }
}
