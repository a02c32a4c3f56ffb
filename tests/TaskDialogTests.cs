using System;
using System.Runtime.InteropServices;
using Autodesk.Internal.Windows;
using Xunit;

public unsafe class TaskDialogTests
{
    // Each native verification handler, held by the host as its
    // ITaskDialogVerificationHandler, is handed back by the wrapper.
    public void HostGetsBackTheNativeHandler()
    {
        // Two separate blocks are used, so each wrapper has to hand back its own pointer.
        var natives = new[] { Marshal.AllocHGlobal(sizeof(AdTaskDialogVerificationHandler)), Marshal.AllocHGlobal(sizeof(AdTaskDialogVerificationHandler)) };
        var held = new ITaskDialogVerificationHandler[2];
        for (int i = 0; i < 2; i++)
        {
            held[i] = new AdImpTaskDialogVerificationHandler((AdTaskDialogVerificationHandler*)natives[i]);
        }
        for (int i = 0; i < 2; i++)
        {
            // The wrapper is reached back through the interface reference the host holds.
            Assert.Equal(natives[i], (IntPtr)((AdImpTaskDialogVerificationHandler)held[i]).GetVerificationHandler());
        }
    }
}
