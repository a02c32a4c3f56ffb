// The web services settings file that Watcher watches.
internal partial class Module1
{
    // The settings file's path: the std::wstring that the wrapper holds after its vtable pointer.
    internal static unsafe string GetSettingsFilePath(WebServicesWrapper* c)
    {
        // Offset 4 skips the 4-byte vtable pointer in this 32-bit layout.
        return new string(GetBufferChars((std.TextBuffer*)((byte*)c + 4)));
    }
}
