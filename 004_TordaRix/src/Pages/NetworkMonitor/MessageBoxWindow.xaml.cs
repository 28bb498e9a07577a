/*
 * Defines the set of icons a message box can show.
 */
namespace TordaRix.Pages.NetworkMonitor
{
    public enum GMessageBoxIcon
    {
        Banned,
        Error,
        HelpSupport,
        Information,
        Tick,
        Warning
    }
}
