/*
 * Keeps one process-wide stack of cleanup handlers and runs them when the application domain
 * unloads or the process exits. The static constructor builds the lock and the single instance,
 * and that instance subscribes to both events. Handlers run newest first, because enumerating a
 * Stack starts at its top.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
  internal class ModuleUninitializer : Stack
  {
    /// <summary>
    /// Used by both AddHandler and the unload routine, so a push cannot overlap the handler walk.
    /// </summary>
    static object @lock;
    internal static ModuleUninitializer _ModuleUninitializer;

    [SecurityCritical]
    static ModuleUninitializer()
    {
      @lock = new Object();
      _ModuleUninitializer = new ModuleUninitializer();
    }

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
      EventHandler handler = new EventHandler(SingletonDomainUnload);
      AppDomain.CurrentDomain.DomainUnload += handler;
      AppDomain.CurrentDomain.ProcessExit += handler;
    }

    [PrePrepareMethod]
    [SecurityCritical]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
      bool lockTaken = false;
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref lockTaken);
        foreach (EventHandler handler in this)
        {
          handler(source, arguments);
        }
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(@lock);
        }
      }
    }

    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
      bool lockTaken = false;
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref lockTaken);
        // Prepares the handler for constrained execution before it is stored, so it can run during
        // unload.
        RuntimeHelpers.PrepareDelegate(handler);
        Push(handler);
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(@lock);
        }
      }
    }
  }
}
