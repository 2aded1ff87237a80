/*
 * Reads and writes the monitor name held in the detailed timing descriptor slots of the base
 * block. The extractor parses the bytes and returns the name from the first slot whose value is a
 * MonitorName. The query applies the extractor to the store's current bytes. The updater writes a
 * new name into one fixed slot and saves the rebuilt bytes through the injected dispatcher.
 */
using BRIVIRIO.EDIDUnsafe;
using ValnoLio;
using ValnoLio.Generic;

namespace BRIVIRIO.EDID.Application
{
    public class MonitorNameExtractor
    {
        public static string Extract(byte[] edid)
        {
            var edidBlock = EDIDBlockConverter.Convert(edid);

            var detailedTimingDescriptionBlockCount = edidBlock.Base.DetailedTimingDescriptionBlock.Count;
            MonitorName? monitorName = null;

            // Scans the slots in order and takes the first MonitorName; if there are no slots or
            // no name, the result is an empty string.
            for (int index = 0; index <= detailedTimingDescriptionBlockCount - 1; index++)
            {
                monitorName = edidBlock.Base.DetailedTimingDescriptionBlock[index].GetValue() as MonitorName;
                if (monitorName != null)
                {
                    break;
                }
            }

            if (monitorName is null)
            {
                return string.Empty;
            }

            return monitorName.Name;
        }
    }

    public class MonitorNameQuery
    {
        private Store<byte[]> EdidStore { get; set; }

        public MonitorNameQuery(Store<byte[]> edidStore)
        {
            EdidStore = edidStore;
        }

        public string GetName()
        {
            return MonitorNameExtractor.Extract(EdidStore.GetValue());
        }
    }

    public class MonitorNameUpdater
    {
        private Store<byte[]> EdidStore { get; set; }
        private Dispatcher Dispatcher { get; set; }

        public MonitorNameUpdater(Store<byte[]> edidStore, Dispatcher dispatcher)
        {
            EdidStore = edidStore;
            Dispatcher = dispatcher;
        }

        public void Update(string name)
        {
            var edidBlock = EDIDBlockConverter.Convert(EdidStore.GetValue());

            var dispatcher = new Dispatcher();
            edidBlock.Subscribe(null, dispatcher);

            var monitorName = new MonitorName(name);
            // Always writes to the slot at index 2 and uses that slot's Tag to build the path,
            // whatever the slot held before.
            string lineNum = edidBlock.Base.DetailedTimingDescriptionBlock[2].Tag;

            dispatcher.Dispatch($"EDID,BaseBlock,{DetailedTimingDescription.BlockName},{lineNum}", monitorName);

            var bytes = edidBlock.ToBytes();
            Dispatcher.Dispatch(EdidStore.ID, bytes);
        }
    }
}
