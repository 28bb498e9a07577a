// Tests only: stand-in for WPF's PresentationCore (the host's input system), which does not load
// under Mono. Only the mouse cursor members that TordaRix's GFDB sets while resetting policies.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Input
{
    public sealed class Cursor { }

    public static class Cursors
    {
        public static Cursor Wait { get; } = new Cursor();
        public static Cursor Arrow { get; } = new Cursor();
    }

    public static class Mouse
    {
        public static Cursor OverrideCursor { get; set; }
    }
}
