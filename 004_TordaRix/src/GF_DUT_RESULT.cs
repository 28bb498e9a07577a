/*
 * Declares result codes in which zero means success and every failure is a distinct negative
 * integer, running without gaps from -1 down to -55.
 */
#nullable disable
namespace TordaRix
{
    /// <summary>
    /// The underlying type is int by default, so a cast from an integer outside -55..0 still yields
    /// a value with no named member; Enum.IsDefined tells such values apart.
    /// </summary>
    public enum GF_DUT_RESULT
    {
        /// <summary>
        /// This is the most negative member, so a test such as value &lt; 0 treats every member
        /// from here down to FAILED as an error.
        /// </summary>
        TIMEZONE_OFFSET_OUT_OF_RANGE = -55,
        NO_WIRELESS_INTERFACE = -54,
        NO_WAN_INTERFACE = -53,
        NO_DATA = -52,
        BUFFER_TOO_SMALL = -51,
        REGION_CODE_NOT_SUPPORT = -50,
        APIMETHOD_NOT_SUPPORT = -49,
        LOGIN_AUTH_NOLOGIN = -48,
        LOGIN_AUTH_ISLOGOUT = -47,
        LOGIN_AUTH_LOGINLOCK = -46,
        LOGIN_AUTH_REFERERFAIL = -45,
        LOGIN_AUTH_WEB_NOREFERER = -44,
        LOGIN_AUTH_NOREFERER = -43,
        LOGIN_AUTH_ACCOUNTFAIL = -42,
        LOGIN_AUTH_AUTHFAIL = -41,
        LOGIN_AUTH_NOTOKEN = -40,
        LIST_IS_FULL = -39,
        LIST_IS_EMPTY = -38,
        INDEX_OUT_OF_RANGE = -37,
        CURLE_ESCAPE_FAILED = -36,
        JSON_C_ALLOCATE_FAILED = -35,
        SETUP_PARENT_AP_FAILED = -34,
        MEM_ALLOCATE_FAILED = -33,
        NOT_FOUND_DATA = -32,
        NOT_SUPPORT_APIMETHOD = -31,
        FILE_TRANSFER_ABORTED = -30,
        FILE_OPERATE_FAILED = -29,
        FILE_OPEN_FAILED = -28,
        JSON_UNABLE_TO_PARSE = -27,
        ASUSTOKEN_AUTH_FAILED = -26,
        NOT_LOGGED = -25,
        INFOSV_INIT_FAILED = -24,
        SOCKET_SENDTO_ERROR = -23,
        SOCKET_SETOPT_ERROR = -22,
        SOCKET_BIND_ERROR = -21,
        SOCKET_CREATE_ERROR = -20,
        LOGIN_DUT_EXECPTION = -19,
        LOGIN_DUT_FAIL = -18,
        CURL_GOT_NOTHING = -17,
        LOGIN_DENIED = -16,
        SSL_CONNECT_ERROR = -15,
        HTTP_POST_ERROR = -14,
        OPERATION_TIMEDOUT = -13,
        CURLE_OUT_OF_MEMORY = -12,
        HTTP_RETURNED_ERROR = -11,
        REMOTE_ACCESS_DENIED = -10,
        COULDNT_CONNECT = -9,
        COULDNT_RESOLVE_HOST = -8,
        COULDNT_RESOLVE_PROXY = -7,
        URL_MALFORMAT = -6,
        CURL_FAILED_INIT = -5,
        UNABLE_PARSE_CONTENT = -4,
        INVALID_VALUE = -3,
        INVALID_HANDLE = -2,
        /// <summary>
        /// FAILED is the member nearest zero among the failures.
        /// </summary>
        FAILED = -1,
        /// <summary>
        /// SUCCESS is 0, which is also default(GF_DUT_RESULT), so an unassigned field or new array
        /// element reads as success.
        /// </summary>
        SUCCESS = 0,
    }
}
