/*
 * Watches one settings file and forwards its change events to the thread that created the object.
 * Changed fires on the watcher's own thread, and PostNotification queues at most one dispatcher
 * call at a time. The dispatcher handler clears that flag and records the file's last write time.
 * StopWatching turns events off, so a later StartWatching builds a new watcher.
 */
using System;
using System.IO;
using System.Windows.Threading;

public unsafe class Watcher : DispatcherObject
{
    private WebServicesWrapper* mpWrapper;  // must remain first data member so we don't err accessing the wrapper object
    private bool mbWatching;
    /// <summary>
    /// Set while a dispatcher call is pending, so change events arriving before it runs queue
    /// nothing more.
    /// </summary>
    private bool mbNotificationInQueue;
    private int mnRetries = 0;
    private FileSystemWatcher mFileSystemWatcher;
    private DateTime mFileModifiedTime;

    public delegate void EventFileChangedInternalDelegate(Object source, FileSystemEventArgs e);
    private EventFileChangedInternalDelegate mDelegateInst;

    // Watches the settings file of pWrapper; a change of it is posted to EventFileChangedInternal
    // on this object's dispatcher (the creating thread's).
    public Watcher(WebServicesWrapper* pWrapper)
    {
        mpWrapper = pWrapper;
        mDelegateInst = new EventFileChangedInternalDelegate(EventFileChangedInternal);
    }

    // On the dispatcher: takes the notification off the queue and keeps the file's time.
    private void EventFileChangedInternal(Object source, FileSystemEventArgs e)
    {
        mbNotificationInQueue = false;
        mFileModifiedTime = File.GetLastWriteTime(e.FullPath);
    }

    public void StartWatching()
    {
        // Repeat calls do nothing until StopWatching clears the flag.
        if (!mbWatching)
        {
            try
            {
                string filepath = Module1.GetSettingsFilePath(mpWrapper);

                string directory = Path.GetDirectoryName(filepath);
                // A bare file name with no directory part leaves watching off.
                if (!String.IsNullOrEmpty(directory))
                {
                    if (!File.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    mFileSystemWatcher = new FileSystemWatcher();
                    mFileSystemWatcher.Path = directory;
                    mFileSystemWatcher.Filter = Path.GetFileName(filepath);  // get just the filename.ext part.
                    mFileSystemWatcher.Changed += new FileSystemEventHandler(EventFileChanged);
                    // Any exception in this block is swallowed and mbWatching stays false, so a
                    // later call tries again.
                    mFileSystemWatcher.EnableRaisingEvents = true;

                    mbWatching = true;
                }
            }
            catch (Exception)
            {
                // ignore
            }
        }
    }

    public void StopWatching()
    {
        var fileSystemWatcher = mFileSystemWatcher;
        if (fileSystemWatcher != null)
        {
            fileSystemWatcher.EnableRaisingEvents = false;
            mFileSystemWatcher = null;
        }
        mbWatching = false;
    }

    private void EventFileChanged(Object source, FileSystemEventArgs e)
    {
        mnRetries = 0;
        PostNotification(source, e);
    }

    private void PostNotification(Object source, FileSystemEventArgs e)
    {
        // The delegate, set once in the constructor, serves as the lock so the flag is checked and
        // set together across watcher threads.
        lock (mDelegateInst)
        {
            if (!mbNotificationInQueue)
            {
                mbNotificationInQueue = true;
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, mDelegateInst, source, e);
            }
        }
    }

}
