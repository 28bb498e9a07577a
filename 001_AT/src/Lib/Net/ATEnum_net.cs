namespace AT.Lib.Net
{
    public enum AT_NET_DIRECTION { SEND, RECV };
    /// <summary>
    /// The order sets both the buffer index and the batch weight, so reordering changes throughput.
    /// </summary>
    public enum AT_NET_PRIORITY_TYPE { EXTREME, HIGHEST, HIGH, MEDIUM, LOW, LOWEST };
    public enum AT_NET_MODE_TYPE { NORMAL, AUTO, SMART, GAMING, MEDIA_STREAMING, LIVE_STREAM, FILE_SHARING, USER_0 };
    /// <summary>
    /// The TCP and UDP order sets PKT_TYPES and the statistics layout.
    /// </summary>
    public enum AT_NET_PKT_TYPE { TCP, UDP };
    public enum AT_NET_GROUP_TYPE { PASS, BLOCK, WEB, GAME, LIVESTREAM, FILETRANSFER, STREAM, MESSAGE, OTHERS, USER_0 };
    public enum AT_NET_RULE_TYPE { PASSTHROUGH, ALLOW, LIMIT, BLOCK };
}
