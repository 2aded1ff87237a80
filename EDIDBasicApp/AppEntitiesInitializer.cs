/*
 * Builds the app's two starting stores, each paired with its own dispatcher: one holds a 256-byte
 * EDID filled by the generator, the other an empty destination group. Each getter builds a new
 * pair on every call, so calling it twice gives two separate stores.
 */
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.EDIDUnsafe;
using BRIVIRIO.IDKEDID;
using ValnoLio;
using ValnoLio.Generic;

namespace EDIDBasicApp;

internal static class AppEntitiesInitializer
{
    private static StoreDispatcherPair<byte[]> EdidStoreDispatcherPair { get; set; } = default!;

    private static StoreDispatcherPair<DestinationGroup> DestinationsStoreDispatcherPair { get; set; } = default!;

    public static StoreDispatcherPair<byte[]> GetEdidStoreDispatcherPair()
    {
        // The starting EDID is a 256-byte buffer filled by the generator; it is initialized
        // before the fill.
        var edid = new byte[256];
        BRIVIRIOEdid.EdidInitialize();
        BRIVIRIOEdid.MakeEdidData(ref edid);

        // The store and the pair are given the same dispatcher instance.
        var dispatcher = new Dispatcher();
        EdidStoreDispatcherPair =
            new StoreDispatcherPair<byte[]>(new Store<byte[]>("1", edid, dispatcher), dispatcher);

        return EdidStoreDispatcherPair;
    }

    public static StoreDispatcherPair<DestinationGroup> GetDestinationsStoreDispatcherPair()
    {
        var dispatcher = new Dispatcher();
        // No destinations exist at startup, so the store begins with the empty group.
        DestinationsStoreDispatcherPair = new StoreDispatcherPair<DestinationGroup>(
            new Store<DestinationGroup>("2", DestinationGroup.Empty, dispatcher), dispatcher);

        return DestinationsStoreDispatcherPair;
    }
}
