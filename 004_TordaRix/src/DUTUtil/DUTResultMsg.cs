/*
 * Turns numeric result codes into readable messages. Each code is a member of the DUT_RESULT enum
 * whose Description attribute holds its text, and GetDescription looks that attribute up by
 * reflection and appends the number in parentheses. A number that is not a member gets a bare
 * "Error Code" string instead. A member whose attribute can't be read falls back to its enum name.
 * The enum carries no other data, so adding a code means adding a member with a unique value and a
 * Description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

namespace DUTUtil
{
    /// <summary>
    /// Holds only the code enum and one static lookup; nothing here keeps state, so GetDescription
    /// needs no instance or setup.
    /// </summary>
    public class DUTResultMsg
    {
        /// <summary>
        /// Backed by int: zero is success and every failure is negative. Values -1 through -65 run
        /// without gaps, then a separate pair starts at -1000. Every value is distinct, which
        /// GetDescription relies on so that GetEnumName maps a number to exactly one member;
        /// reusing a value would make two names share one code.
        /// </summary>
        public enum DUT_RESULT
        {
            /// <summary>
            /// The only non-negative code, so any value below zero denotes a failure.
            /// </summary>
            [Description("Success.")]                                            DUT_RESULT_SUCCESS                            = 0,
            [Description("Execption error.")]                                    DUT_RESULT_FAILED                             = -1,
            [Description("Invalid DUT Handle.")]                                 DUT_RESULT_INVALID_HANDLE                     = -2,
            [Description("Invalid parameter value.")]                            DUT_RESULT_INVALID_VALUE                      = -3,
            /// <summary>
            /// The text is returned verbatim, leading space included, so this message begins with a
            /// space.
            /// </summary>
            [Description(" Unable to parse the contents of the response.")]      DUT_RESULT_UNABLE_PARSE_CONTENT                = -4,  
            [Description("Very early initialization code failed.")]              DUT_RESULT_CURL_FAILED_INIT                   = -5,
            [Description("The URL was not properly formatted.")]                 DUT_RESULT_URL_MALFORMAT                      = -6,
            [Description("Couldn't resolve proxy.")]                             DUT_RESULT_COULDNT_RESOLVE_PROXY              = -7,
            [Description("Couldn't resolve host.")]                              DUT_RESULT_COULDNT_RESOLVE_HOST               = -8,
            [Description("Failed to connect() to host or proxy.")]               DUT_RESULT_COULDNT_CONNECT                    = -9, 
            /// <summary>
            /// An attribute on its own line still applies to the member declared beneath it, so
            /// these split entries behave like the one-line ones.
            /// </summary>
            [Description("We were denied access to the resource given in the URL.")]
                                                                                 DUT_RESULT_REMOTE_ACCESS_DENIED               = -10,
            [Description("The HTTP server returns an error code that is >= 400.")]
                                                                                 DUT_RESULT_HTTP_RETURNED_ERROR                = -11,
            [Description("A memory allocation request failed.")]                 DUT_RESULT_CURLE_OUT_OF_MEMORY                = -12,
            [Description("HTTP operation timeout.")]                             DUT_RESULT_OPERATION_TIMEDOUT                 = -13,
            [Description("This is an odd error that mainly occurs due to internal confusion.")] 
                                                                                 DUT_RESULT_HTTP_POST_ERROR                    = -14,
            [Description("A problem occurred somewhere in the SSL/TLS handshake.")]  
                                                                                 DUT_RESULT_SSL_CONNECT_ERROR                  = -15,
            [Description("The remote server denied client to login.")]           DUT_RESULT_LOGIN_DENIED                       = -16,
            [Description("Nothing was returned from the server.")]               DUT_RESULT_CURL_GOT_NOTHING                   = -17,
            [Description(" Login DUT failed.")]                                  DUT_RESULT_LOGIN_DUT_FAIL                     = -18,
            [Description("Login DUT execption.")]                                DUT_RESULT_LOGIN_DUT_EXECPTION                = -19,
            [Description("Socket create error.")]                                DUT_RESULT_SOCKET_CREATE_ERROR                = -20,
            [Description("Socket bind error.")]                                  DUT_RESULT_SOCKET_BIND_ERROR                  = -21,
            [Description("Socket set option error.")]                            DUT_RESULT_SOCKET_SETOPT_ERROR                = -22,
            [Description("Socket sendto error.")]                                DUT_RESULT_SOCKET_SENDTO_ERROR                = -23,
            [Description("Infosv library init failed.")]                         DUT_RESULT_INFOSV_INIT_FAILED                 = -24,
            [Description("You must be logged in.")]                              DUT_RESULT_NOT_LOGGED                         = -25,
            [Description("Briveria token authentication failed.")]                   DUT_RESULT_ASUSTOKEN_AUTH_FAILED              = -26,
            [Description("Unable to parse json content.")]                       DUT_RESULT_JSON_UNABLE_TO_PARSE               = -27,
            [Description("File open failed.")]                                   DUT_RESULT_FILE_OPEN_FAILED                   = -28,
            [Description("File operation failed.")]                              DUT_RESULT_FILE_OPERATE_FAILED                = -29,
            [Description("File transfer aborted.")]                              DUT_RESULT_FILE_TRANSFER_ABORTED              = -30,
            /// <summary>
            /// Shares its description text with DUT_RESULT_APIMETHOD_NOT_SUPPORT (-49); only the
            /// appended number tells the two apart in a message.
            /// </summary>
            [Description("API method not support.")]                             DUT_RESULT_NOT_SUPPORT_APIMETHOD              = -31,
            [Description("No found data.")]                                      DUT_RESULT_NOT_FOUND_DATA                     = -32,
            [Description("Memory allocate failed.")]                             DUT_RESULT_MEM_ALLOCATE_FAILED                = -33,
            [Description("Parent-AP and Access AP setting conﬂict.")]            DUT_RESULT_SETUP_PARENT_AP_FAILED             = -34,  
            [Description(" JSON-C: json_object_object_new() failed.")]           DUT_RESULT_JSON_C_ALLOCATE_FAILED             = -35,
            [Description("cURL : curl_easy_escape() failed.")]                   DUT_RESULT_CURLE_ESCAPE_FAILED                = -36,
            [Description("List index out of range.")]                            DUT_RESULT_INDEX_OUT_OF_RANGE                 = -37,
            [Description("List is empty.")]                                      DUT_RESULT_LIST_IS_EMPTY                      = -38,
            [Description("List is full.")]                                       DUT_RESULT_LIST_IS_FULL                       = -39,
            [Description("DUT authorization return error state: NO TOKEN.")]     DUT_RESULT_LOGIN_AUTH_NOTOKEN                 = -40,
            [Description("DUT authorization return error state: AUTH FAIL.")]    DUT_RESULT_LOGIN_AUTH_AUTHFAIL                = -41,
            [Description("DUT authorization return error state: ACCOUNT FAIL.")] DUT_RESULT_LOGIN_AUTH_ACCOUNTFAIL             = -42,
            [Description("DUT authorization return error state: NO REFERER.")]   DUT_RESULT_LOGIN_AUTH_NOREFERER               = -43,
            [Description("DUT authorization return error state: WEB NO REFERER.")]DUT_RESULT_LOGIN_AUTH_WEB_NOREFERER           = -44,
            [Description("DUT authorization return error state: REFERER FAIL.")]  DUT_RESULT_LOGIN_AUTH_REFERERFAIL             = -45,
            [Description("DUT authorization return error state: LOGIN LOCK.")]   DUT_RESULT_LOGIN_AUTH_LOGINLOCK              = -46,
            [Description("DUT authorization return error state: IS LOGOUT")]     DUT_RESULT_LOGIN_AUTH_ISLOGOUT                = -47,
            [Description("DUT authorization return error state: NO LOGIN.")]     DUT_RESULT_LOGIN_AUTH_NOLOGIN                 = -48,
            [Description("API method not support.")]                             DUT_RESULT_APIMETHOD_NOT_SUPPORT              = -49,
            [Description("Region code not support.")]                            DUT_RESULT_REGION_CODE_NOT_SUPPORT            = -50,
            [Description("Buffer too small.")]                                   DUT_RESULT_BUFFER_TOO_SMALL                   = -51,
            [Description("No data.")]                                            DUT_RESULT_NO_DATA                            = -52,
            [Description("No WAN interface.")]                                   DUT_RESULT_NO_WAN_INTERFACE                   = -53,
            [Description("No Wireless interface.")]                              DUT_RESULT_NO_WIRELESS_INTERFACE              = -54,
            [Description("Time zone offset out of range.")]                      DUT_RESULT_TIMEZONE_OFFSET_OUT_OF_RANGE       = -55,
            [Description("Process busy not ready to setup for BlueCave.")]      DUT_RESULT_PROCESS_BUSY_NOT_READY             = -56,
            [Description("Model name not match. ")]                              DUT_RESULT_MODEL_NAME_NOT_MATCH               = -57,
            [Description("Set AVS Auth code Fail for Amazon Alexa.")]            DUT_RESULT_SET_AVS_AUTH_CODE_FAIL             = -58,
            [Description("API Deprecated, Not Use.")]                            DUT_RESULT_API_DEPRECATED                     = -59,
            [Description("Unsupported AMAS Re mode Setup.")]                     DUT_RESULT_UNSUPPORT_AMAS_RE_MODE_SETUP       = -60,
            /// <summary>
            /// From here to -65 the description is just a token, so GetDescription yields, for
            /// example, "CURLE_SSL_CACERT ( Error Code: -62 )".
            /// </summary>
            [Description("CURLE_SSL_CACERT_BADFILE")]                            DUT_RESULT_CURLE_SSL_CACERT_BADFILE           = -61,
            [Description("CURLE_SSL_CACERT")]                                    DUT_RESULT_CURLE_SSL_CACERT                   = -62,    
            [Description("RC_SUPPORT_UNSUPPORT")]                                DUT_RESULT_RC_SUPPORT_UNSUPPORT               = -63,
            [Description("AVSLWA_API_ERROR")]                                    DUT_RESULT_AVSLWA_API_ERROR                   = -64,
            [Description("OPERATION_MODE_UNSUPPORT")]                            DUT_RESULT_OPERATION_MODE_UNSUPPORT           = -65,

            
            /// <summary>
            /// Numbers between -66 and -999 are not members, so Enum.IsDefined fails for them and
            /// they get the plain "Error Code: n" text.
            /// </summary>
            [Description("RESPONSE_STATUS_UNKNOWN")]                             DUT_RESULT_RESPONSE_STATUS_UNKNOWN            = -1000,
            [Description("RESPONSE_STATUS_BAD_REQUEST")]                         DUT_RESULT_RESPONSE_STATUS_BAD_REQUEST        = -1001,
        };

        /// <summary>
        /// Produces a message in one of three shapes: description plus number, enum name plus
        /// number, or number alone. It does not throw for any value of this enum type, since
        /// reflection errors are swallowed and the number is always available for the message.
        /// </summary>
        public static string GetDescription(DUTResultMsg.DUT_RESULT code)
        {
            // Guards against arbitrary ints cast to the enum: (DUT_RESULT)(-70) is not a member,
            // so the reflection lookup below would find no name for it.
            if (!Enum.IsDefined(typeof(DUTResultMsg.DUT_RESULT), code))
            {
                // Example: -70 gives "Error Code: -70", without the parentheses the other two
                // shapes use.
                return "Error Code: " + (Int32)code;
            }
            // The try covers only the reflection steps; any exception there is discarded, and the
            // method still returns a message through the fallback.
            try
            {
                // Enum members are public static fields, so a member's attributes are reached
                // through its Type and name rather than through the value itself.
                Type type = code.GetType();
                // GetEnumName turns -2 into "DUT_RESULT_INVALID_HANDLE"; GetMember returns that
                // field as the first element, and GetCustomAttributes with false reads only
                // attributes declared on it.
                var attribs = type.GetMember(type.GetEnumName(code))[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                // FirstOrDefault yields null when the member has no Description, which sends
                // control to the name fallback below.
                var attrib = attribs.FirstOrDefault() as DescriptionAttribute;
                if (attrib != null)
                {
                    // Example: DUT_RESULT_INVALID_HANDLE gives "Invalid DUT Handle. ( Error Code:
                    // -2 )".
                    return attrib.Description + " ( Error Code: " + (Int32)code + " )";
                }
            }
            catch { }
            // Reached when no Description attribute was found or reflection threw; a member
            // declared without a Description, say X = -66, would yield "X ( Error Code: -66 )".
            return code.ToString() + " ( Error Code: " + (Int32)code + " )";
        }
    }
}
