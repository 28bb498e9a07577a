namespace AT.TordaRix
{
    /// <summary>
    /// Kind of hardware the program runs on.
    /// </summary>
    public enum HOST_PLATFORM { UNKNOWN, MOTHERBOARD, NOTEBOOK };
}
