using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

// Runs every public parameterless method of every public class of this assembly as a test,
// on the main thread, prints each failure and the line "N passed, N failed", and leaves
// through libc's _exit (Mono's ordinary shutdown aborts under qemu).
internal static class Program
{
    /// <summary>
    /// _exit ends the process at once, with no runtime shutdown.
    /// </summary>
    [DllImport("libc.so.6")]
    private static extern void _exit(int status);

    private static void Main(string[] args)
    {
        int passed = 0, failed = 0;
        // These are public, void, parameterless methods declared on each public concrete class.
        // IsSpecialName leaves out property accessors. Any argument picks the tests whose
        // "Type.Method" contains it.
        var tests = typeof(Program).Assembly.GetTypes()
            .Where(t => t.IsPublic && t.IsClass && !t.IsAbstract)
            .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                .Where(m => m.GetParameters().Length == 0 && m.ReturnType == typeof(void) && !m.IsSpecialName)
                .Select(m => (t, m)))
            .Where(x => args.Length == 0 || args.Any(a => (x.t.Name + "." + x.m.Name).Contains(a)));
        foreach (var (type, method) in tests)
        {
            try
            {
                // Each instance test gets a new object.
                method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type), null);
                passed++;
            }
            catch (Exception e)
            {
                failed++;
                // Invoke wraps the test's exception in a TargetInvocationException, so the inner
                // one is printed.
                Console.WriteLine($"FAIL {type.Name}.{method.Name}: {(e as TargetInvocationException)?.InnerException ?? e}");
            }
        }
        Console.WriteLine($"{passed} passed, {failed} failed");
        // _exit skips the runtime's flushing, so buffered output would be lost without this.
        Console.Out.Flush();
        _exit(failed == 0 ? 0 : 1);
    }
}
