/*
 * Lists the acceptance states: none, EULA or GDPR.
 */
namespace TordaRix.Pages
{
    public enum AcceptState
    {
        NONE,
        EULA,
        GDPR,
    }
}
