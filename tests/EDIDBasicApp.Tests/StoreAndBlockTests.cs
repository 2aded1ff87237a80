/*
 * Covers the Store and Dispatcher plumbing and the EDIDBlock byte model. A dispatch must reach
 * only the store with the same key. The test EDID and single data objects must round-trip through
 * EDIDBlockConverter byte for byte. A dispatch to an item path inside a subscribed EDIDBlock must
 * change its bytes and checksum. EdidValidater must report the position of a broken byte. The
 * tests alter arrays read from TestEdid.Bytes and later use TestEdid.Bytes again as the unaltered
 * EDID, so each read of it must give a fresh array.
 */
using BRIVIRIO.EDIDUnsafe;
using ValnoLio;
using ValnoLio.Generic;

namespace EDIDBasicApp.Tests;

public class StoreAndBlockTests
{
    [Fact]
    public void DispatchReachesOnlyTheStoreOfItsKey()
    {
        var dispatcher = new Dispatcher();
        var edidStore = new Store<byte[]>("1", new byte[] { 1 }, dispatcher);
        // Two stores share one dispatcher under different keys; only edidStore counts its change
        // events.
        var otherStore = new Store<byte[]>("BaseEdidGroup", new byte[] { 9 }, dispatcher);
        int changed = 0;
        edidStore.OnValueChanged += (s, e) => changed++;

        dispatcher.Dispatch("1", new byte[] { 2 });
        // Dispatching to, and removing, a key with no store must not throw and must leave both
        // stores as they were.
        dispatcher.Dispatch("unknown", new byte[] { 3 });
        dispatcher.Remove("unknown");

        Assert.Equal(new byte[] { 2 }, edidStore.GetValue());
        Assert.Equal(new byte[] { 9 }, otherStore.GetValue());
        // One change event: only the dispatch to key "1" reached edidStore.
        Assert.Equal(1, changed);
        // InvokeDispatch with data for another store's key throws ArgumentException, and the
        // stored value stays put.
        Assert.Throws<ArgumentException>(() => edidStore.InvokeDispatch(new APIData("BaseEdidGroup", new byte[] { 4 })));
        Assert.Equal(new byte[] { 2 }, edidStore.GetValue());
        // The store hands out a clone: changing it leaves the stored value as it was.
        edidStore.GetValue()[0] = 7;
        Assert.Equal(new byte[] { 2 }, edidStore.GetValue());
    }

    [Fact]
    public void EdidWithDataBlocksRoundTripsThroughEdidBlock()
    {
        var block = EDIDBlockConverter.Convert(TestEdid.Bytes);

        Assert.Equal(TestEdid.Bytes, block.ToBytes());
        Assert.Single(block.CTA.DataBlock.GetBlocks(typeof(AudioDataBlock)));
        Assert.Single(block.CTA.DataBlock.GetBlocks(typeof(VideoDataBlock)));

        // Gamma 1.15 and a feature byte with display-type bits 4 and 3 both set.
        var edid = TestEdid.Bytes;
        edid[23] = 0x0F;
        edid[24] = 0x1A;
        // Recomputes the checksum. For a first-127-byte sum of 0x1234, 0x1234 mod 256 is 0x34
        // (52), and 256 − 52 gives 204 (0xCC). The outer mod 256 turns a result of 256, for a sum
        // already a multiple of 256, into 0.
        edid[127] = (byte)((256 - edid.Take(127).Sum(b => b) % 256) % 256);
        Assert.Equal(edid, EDIDBlockConverter.Convert(edid).ToBytes());
        // MPEG-4 AAC LC with its 1024_TL flag, DRA with rates and a dependent value, HDMI video
        // with 3D present and no 3D bytes.
        foreach (var sad in new[] { new byte[] { 0x79, 0x07, 0x34 }, new byte[] { 0x79, 0x07, 0x3D } })
        {
            // Each short audio descriptor must come back from Create and ToBytes with all three
            // bytes unchanged.
            Assert.Equal(sad, ((AudioData)AudioData.Create(sad)).ToBytes());
        }
        Assert.Equal(new byte[] { 0x80, 0x00 }, HDMIVideo.Create(new byte[] { 0x80, 0x00 }).ToBytes());
    }

    [Fact]
    public void EditDispatchedToItemPathChangesBytesAndChecksum()
    {
        var dispatcher = new Dispatcher();
        var block = EDIDBlock.Create();
        // The block subscribes to the dispatcher before loading; the later dispatch to the
        // ProductIdentification path reaches it through that subscription.
        block.Subscribe(null, dispatcher);
        new EDIDLoader(block, dispatcher).Load(TestEdid.Bytes);
        var original = TestEdid.Bytes;
        // Product identification is the 10 bytes at offsets 8 to 17, so product[2] is EDID byte
        // 10.
        var product = original.Skip(8).Take(10).ToArray();
        product[2] = 0x78;

        dispatcher.Dispatch("EDID,BaseBlock,ProductIdentification", ProductIdentification.Create(product));
        var bytes = block.ToBytes();

        Assert.Equal(0x78, bytes[10]);
        Assert.Equal(0, bytes.Take(128).Sum(b => b) % 256);
        // The base-block checksum must be recomputed, and every extension byte must be left as it
        // was.
        Assert.NotEqual(original[127], bytes[127]);
        Assert.Equal(original.Skip(128), bytes.Skip(128));
    }

    [Fact]
    public void BrokenEdidIsReportedByTheValidater()
    {
        var validater = new EdidValidater();
        var badVersion = TestEdid.Bytes;
        badVersion[18] = 2;

        Assert.Null(validater.ValidateEDIDBytes(TestEdid.Bytes));
        // Positions read as the byte index plus one: index 18 reports 19, index 129 reports 130
        // and index 16 reports 17.
        Assert.Equal(new[] { 19 }, validater.ValidateEDIDBytes(badVersion).Positions);
        var badRevision = TestEdid.Bytes;
        badRevision[129] = 4;
        Assert.Equal(new[] { 130 }, validater.ValidateEDIDBytes(badRevision).Positions);
        var badWeek = TestEdid.Bytes;
        badWeek[16] = 60;
        Assert.Equal(new[] { 17 }, validater.ValidateEDIDBytes(badWeek).Positions);
        // A 100-byte array is too short for a whole block and gets a non-null report.
        Assert.NotNull(validater.ValidateEDIDBytes(new byte[100]));
        // The converter throws on the bad version byte instead of reporting it.
        Assert.Throws<ByteConvertException>(() => EDIDBlockConverter.Convert(badVersion));
    }
}
