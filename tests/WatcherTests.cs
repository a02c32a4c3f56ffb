using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Xunit;

public unsafe class WatcherTests
{
    // The host's wrapper: its settings path is the std::wstring at +4.
    private static WebServicesWrapper* Wrapper(string path)
    {
        var wrapper = (WebServicesWrapper*)Marshal.AllocHGlobal(sizeof(WebServicesWrapper));
        // AllocHGlobal memory starts uninitialized, so the string is reset before anything is
        // assigned to it.
        var text = (std.TextBuffer*)((byte*)wrapper + 4);
        Module1.ResetBuffer(text);
        fixed (char* chars = path) Module1.AssignChars(text, chars);
        return wrapper;
    }

    // What the notification leaves: the watcher has no public reader of it.
    private static object Field(Watcher watcher, string name) =>
        typeof(Watcher).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(watcher);

    // Runs the dispatcher until done() holds, looking every 50 ms, at most `looks` times.
    private static void Pump(Func<bool> done, int looks)
    {
        var frame = new DispatcherFrame();
        // Each tick uses up one look, so 200 looks is about 10 s. Background priority lets queued
        // Normal work run first.
        var timer = new DispatcherTimer(TimeSpan.FromMilliseconds(50), DispatcherPriority.Background,
            (s, e) => frame.Continue = !done() && --looks > 0, Dispatcher.CurrentDispatcher);
        timer.Start();
        Dispatcher.PushFrame(frame);
        timer.Stop();
    }

    /// <summary>
    /// This time differs from any write made during the test. Reading it would show that a
    /// notification ran after it was set.
    /// </summary>
    private static readonly DateTime Later = new DateTime(2001, 1, 1);

    // Watching makes the missing settings folder; a write of the file runs the
    // notification on the watcher's dispatcher (it reads the file's time); once stopped, none.
    public void SettingsFileChangeNotifiesTheDispatcher()
    {
        string file = Path.Combine(Path.GetTempPath(), "watcher" + Guid.NewGuid().ToString("N"), "Settings", "WebServices.xml");
        var watcher = new Watcher(Wrapper(file));
        watcher.StartWatching();
        Assert.True(Directory.Exists(Path.GetDirectoryName(file)));
        File.WriteAllText(file, "1");
        // The time stays default until the notification has run.
        Pump(() => (DateTime)Field(watcher, "mFileModifiedTime") != default, 200);
        Assert.Equal(File.GetLastWriteTime(file), Field(watcher, "mFileModifiedTime"));
        // The flag is cleared once the notification runs, so the next change can post again.
        Assert.False((bool)Field(watcher, "mbNotificationInQueue"));
        watcher.StopWatching();
        File.WriteAllText(file, "2");
        // Later is set after the stop. A notification that still ran would record it.
        File.SetLastWriteTime(file, Later);
        // About 2 s pass with no notification expected.
        Pump(() => false, 40);
        Assert.NotEqual(Later, Field(watcher, "mFileModifiedTime"));
    }

    // Two changes before the dispatcher runs post one notification (a second would read the time
    // set after the first ran); a path without a folder is not watched.
    public void TwoChangesPostOneNotification()
    {
        string folder = Path.Combine(Path.GetTempPath(), "watcher" + Guid.NewGuid().ToString("N"));
        string file = Path.Combine(folder, "WebServices.xml");
        Directory.CreateDirectory(folder);
        File.WriteAllText(file, "1");
        var watcher = new Watcher(Wrapper(file));
        watcher.StartWatching();
        // The watcher's file-changed path, as FileSystemWatcher takes it on a change.
        var fileSystemWatcher = Field(watcher, "mFileSystemWatcher");
        // Calling FileSystemWatcher's non-public OnChanged raises the change synchronously,
        // without waiting on the file system.
        var onChanged = typeof(FileSystemWatcher).GetMethod("OnChanged", BindingFlags.NonPublic | BindingFlags.Instance);
        var change = new object[] { new FileSystemEventArgs(WatcherChangeTypes.Changed, folder, "WebServices.xml") };
        onChanged.Invoke(fileSystemWatcher, change);
        // This is queued after the first change's notification. A second notification, posted by
        // the next change, would run after it and read Later.
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
        {
            watcher.StopWatching();
            File.SetLastWriteTime(file, Later);
        }));
        onChanged.Invoke(fileSystemWatcher, change);
        // A single Background look runs after every Normal item queued above.
        Pump(() => true, 1);
        Assert.Equal(Later, File.GetLastWriteTime(file));
        Assert.NotEqual(Later, Field(watcher, "mFileModifiedTime"));
        Assert.NotEqual(default(DateTime), Field(watcher, "mFileModifiedTime"));

        // A path with no folder part starts no FileSystemWatcher.
        var bare = new Watcher(Wrapper("WebServices.xml"));
        bare.StartWatching();
        Assert.Null(Field(bare, "mFileSystemWatcher"));
    }
}
