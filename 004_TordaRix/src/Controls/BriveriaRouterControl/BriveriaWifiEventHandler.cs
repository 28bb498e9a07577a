namespace TordaRix.Controls.BriveriaRouterControl
{
    public delegate void BriveriaWifiEventHandler(object sender, BriveriaWifiEventArgs e);

    /// <summary>
    /// Covers only the Wi-Fi view's buttons; router panel buttons are listed in RouterEventType.
    /// </summary>
    public enum BriveriaWifiEventType
    {
        BackButton,
        SwitchButton
    }
}
