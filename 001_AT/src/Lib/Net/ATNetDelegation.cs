namespace AT.Lib.Net
{
    /// <summary>
    /// Raised with the info of a newly seen program.
    /// </summary>
    public delegate void NewProcessEvent(ATNetExeInfo exe_info);
}
