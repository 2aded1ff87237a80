/*
 * Wraps a FileSystemWatcher so that file or folder creation, change, deletion and rename all
 * surface as one ItemChanged event. Set Directory, then call Start to begin raising events;
 * handlers run through the synchronizing object passed to the constructor.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace EDIDBasicApp;
class WorkspaceFolderWatcher : IDisposable
{
    private FileSystemWatcher Watcher { get; } = new FileSystemWatcher();

    bool disposedValue;

    public event EventHandler? ItemChanged;

    public string Directory
    {
        get => Watcher.Path;
        set
        {
            Watcher.Path = value;
        }
    }

    public WorkspaceFolderWatcher(ISynchronizeInvoke synchronizingObject)
    {
        Watcher.NotifyFilter = NotifyFilters.FileName
            | NotifyFilters.DirectoryName
            | NotifyFilters.LastWrite;

        // Marshals watcher callbacks onto the synchronizing object's thread.
        Watcher.SynchronizingObject = synchronizingObject;

        Watcher.Created += RaiseItemChangedEvent;
        Watcher.Changed += RaiseItemChangedEvent;
        Watcher.Deleted += RaiseItemChangedEvent;
        Watcher.Renamed += RaiseItemChangedEvent;
    }

    public void Start()
    {
        Watcher.EnableRaisingEvents = true;
    }

    private void RaiseItemChangedEvent(object sender, EventArgs e)
    {
        // Forwards the original args, so rename handlers still receive RenamedEventArgs.
        ItemChanged?.Invoke(this, e);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Guards against repeated Dispose calls.
        if (!disposedValue)
        {
            if (disposing)
            {
                Watcher.EnableRaisingEvents = false;
                Watcher.Dispose();
            }

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
