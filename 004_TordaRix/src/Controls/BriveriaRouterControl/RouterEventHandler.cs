namespace TordaRix.Controls.BriveriaRouterControl
{
    /// <summary>
    /// Handlers receive BriveriaRouterEventArgs; its Type holds one of the values below.
    /// </summary>
    public delegate void RouterEventHandler(object sender, BriveriaRouterEventArgs e);

    public enum  RouterEventType
    {
        LoginButton,
        WiFiButton,
        GameBoostButton
    }
}
