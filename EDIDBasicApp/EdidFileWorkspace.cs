/*
 * Keeps a group of EDIDs read from a watched folder. When the watcher raises ItemChanged, a
 * load-request flag is set and every caller recorded so far is marked as not having the latest
 * data. The next GetBaseEdids call reloads the folder, dispatches the new group on DispatchPath,
 * and marks that caller as up to date. ValidateGotUpdatedInstance lets a caller ask whether it has
 * read since the last change.
 */
namespace EDIDBasicApp
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;

    using BRIVIRIO.EDID.Application;

    using ValnoLio;
    using ValnoLio.Generic;

    public class EdidFileWorkspace
    {
        Store<BaseEdidGroup> BaseEdidsStore { get; init; }
        Dispatcher Dispatcher { get; init; }
        string DispatchPath { get; init; }
        WorkspaceFolderWatcher Watcher { get; init; }
        EdidBasicAppFileReader EdidBasicAppFileReader { get; } = new EdidBasicAppFileReader();
        Dictionary<object, bool> GotUpdatedInstanceTable { get; set; } = new Dictionary<object, bool>();
        /// <summary>
        /// Set to 1 by the watcher's change handler and back to 0 after a reload; read through
        /// IsUpdated and GetBaseEdids.
        /// </summary>
        int IsLoadRequest;

        public string WorkspaceDirectory
        {
            get
            {
                if (Watcher == null) { return string.Empty; }

                return Watcher.Directory;
            }
            set
            {
                // The constructor creates Watcher before assigning WorkspaceDirectory, so this
                // guard does not fire during construction.
                if (Watcher == null) { throw new InvalidOperationException(); }

                Watcher.Directory = value;
            }
        }

        public bool IsUpdated => IsLoadRequest == 1;
        BaseEdidGroup BaseEdids => BaseEdidsStore.GetValue();

        public EdidFileWorkspace(string directory, Store<BaseEdidGroup> baseEdidsStore, Dispatcher dispatcher, string dispatchPath, ISynchronizeInvoke synchronizeInvoke)
        {
            BaseEdidsStore = baseEdidsStore;
            Dispatcher = dispatcher;
            DispatchPath = dispatchPath;
            Watcher = new WorkspaceFolderWatcher(synchronizeInvoke);
            WorkspaceDirectory = directory;

            Watcher.ItemChanged += (object? sender, EventArgs e) =>
            {
                Interlocked.Exchange(ref IsLoadRequest, 1);
                SetNotGetStatusToGotUpdatedInstanceHistory();
            };

            Watcher.Start();
        }

        public BaseEdidGroup GetBaseEdids(object caller)
        {
            // The reload is lazy: several file events between two calls cost only one folder read.
            if (IsLoadRequest == 1) { Load(); }

            GotUpdatedInstanceTable[caller] = true;

            return BaseEdids;
        }

        public void Load()
        {
            var baseEdids = new List<BaseEdid>();
            // Only top-level files are read; files that ReadBaseEdid cannot parse come back null
            // and are left out, and an empty folder still dispatches an empty group.
            var paths = Directory.GetFiles(WorkspaceDirectory);

            if (paths.Length != 0)
            {
                foreach (var path in paths)
                {
                    var baseEdid = EdidBasicAppFileReader.ReadBaseEdid(path);

                    if (baseEdid == null) { continue; }

                    baseEdids.Add(baseEdid);
                }
            }

            var group = new BaseEdidGroup(baseEdids);

            Update(group);

            // The flag is cleared only after the new group has been dispatched.
            Interlocked.Exchange(ref IsLoadRequest, 0);
        }

        public bool ValidateGotUpdatedInstance(object caller)
        {
            // A caller that has never called GetBaseEdids gets false.
            if (!GotUpdatedInstanceTable.ContainsKey(caller)) { return false; }
            return GotUpdatedInstanceTable[caller];
        }

        void Update(BaseEdidGroup baseEdids)
        {
            Dispatcher.Dispatch(DispatchPath, baseEdids);
        }

        void SetNotGetStatusToGotUpdatedInstanceHistory()
        {
            foreach (var entry in GotUpdatedInstanceTable)
            {
                GotUpdatedInstanceTable[entry.Key] = false;
            }
        }
    }
}
