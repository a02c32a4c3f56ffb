using System;
using CrtImplementationDetails;
using Xunit;

public class ModuleUninitializerTests
{
    /// <summary>
    /// The process environment is shared by every app domain, so handlers that run in the child
    /// domain leave their names where the parent can read them.
    /// </summary>
    private static void Ran(string name) =>
        Environment.SetEnvironmentVariable("UNINITIALIZED", Environment.GetEnvironmentVariable("UNINITIALIZED") + name + ";");

    // Runs in the child domain: the module's handlers there.
    private static void AddHandlers()
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => Ran("first"));
        ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => Ran("second"));
        Module1.RegisterShutdownHandler((s, e) => Ran("registered"));
    }

    // The handlers added in a domain, also through RegisterShutdownHandler, run when it
    // unloads, the last added first.
    public void HandlersRunWhenTheDomainUnloads()
    {
        Environment.SetEnvironmentVariable("UNINITIALIZED", null);
        var domain = AppDomain.CreateDomain("module", null, AppDomain.CurrentDomain.SetupInformation);
        domain.DoCallBack(AddHandlers);
        // Adding handlers runs none of them, so the variable stays unset until the unload.
        Assert.Null(Environment.GetEnvironmentVariable("UNINITIALIZED"));
        AppDomain.Unload(domain);
        Assert.Equal("registered;second;first;", Environment.GetEnvironmentVariable("UNINITIALIZED"));
    }
}
