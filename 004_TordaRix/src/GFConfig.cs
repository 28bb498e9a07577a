/*
 * Keeps the application's settings in an ini file in the user folder and exposes each setting as a
 * static property that reads and writes that file through the Win32 private-profile functions.
 * Each property maps to one key in the "Application" or "CloseWindow" section, and typed _Get/_Set
 * overloads turn ints and bools into text and back. Init must run first: it creates the folder,
 * writes every setting back to itself so missing keys are stored with their defaults, and
 * publishes the folder path as an environment variable. The Mode and Lang setters also store a
 * display text for the mode, which is looked up in the running WPF application's resources.
 */
using AT.Lib;
using AT.Lib.Net;
using System;
using System.Globalization;
using System.Text;

namespace TordaRix
{
    /// <summary>
    /// Static settings store; nothing is cached in memory except the mode and language fallbacks,
    /// so every property get reads the ini file again.
    /// </summary>
    public class GFConfig
    {
        #region API字段配置文件
        /// <summary>
        /// Unicode write used by the string, int and bool _Set overloads; it returns false when the
        /// write fails.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        private static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Without a CharSet this binds with ANSI marshalling, and the byte array is handed to the
        /// native call as a raw buffer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern bool WritePrivateProfileString(string section, string key, byte[] val, string filePath);

        /// <summary>
        /// Unicode read; size is counted in characters, and a longer value is cut to fit the
        /// buffer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        private static extern int GetPrivateProfileString(string section, string key, string def,
                                                                    System.Text.StringBuilder retVal, int size, //尺寸修改成ini中value的长度
                                                                    string filePath);

        /// <summary>
        /// ANSI read into raw bytes; the return value is the number of bytes copied, used by
        /// _GetMultibyte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def,
                                                                               byte[] retVal, int size,
                                                                               string filePath);
        #endregion

        #region 字段定义

        /// <summary>
        /// Every path below is built from this folder, and Init creates it before any key is
        /// written.
        /// </summary>
        private static string user_dir = ATWin.UserDir;
        // GF 配置文件
        private static string ini = user_dir + @"\gf.ini";

        // 软件配置段
        private static string section_app = "Application";

        // 默认模式
        private static AT_NET_MODE_TYPE default_mode = AT_NET_MODE_TYPE.GAMING;

        // 默认语言
        private static string default_lang = "en-US";

        /// <summary>
        /// Serializes writes from threads of this process only; reads take no lock.
        /// </summary>
        private static Object locker = new Object();

        // 关闭窗口段
        private static string section_close_win = "CloseWindow";
        #endregion

        /// <summary>
        /// Call before using the other properties, because it creates the folder that the ini file
        /// lives in.
        /// </summary>
        public static void Init()
        {
            if (!System.IO.Directory.Exists(user_dir))
            {
                System.IO.Directory.CreateDirectory(user_dir);
            }

            // Each self-assignment reads the stored value, or the default when the key is missing,
            // and writes it back, so after Init every key exists in the file.
            Agreement = Agreement;
            // The Mode setter needs App.Current resources for the mode text, so Init must run
            // after the WPF application object exists.
            Mode = Mode;
            Status = Status;
            FirstStart = FirstStart;
            Lang = Lang;
            CloseWindowSuppression = CloseWindowSuppression;
            CloseMode = CloseMode;
            OnlineQuery = OnlineQuery;
            ErrorReport = ErrorReport;

            try
            {
                // A machine-wide variable is tried first; if that call throws, the catch stores it
                // for the current user instead.
                Environment.SetEnvironmentVariable("TordaRixUserPath", user_dir, System.EnvironmentVariableTarget.Machine);
            }
            catch
            {
                Environment.SetEnvironmentVariable("TordaRixUserPath", user_dir, System.EnvironmentVariableTarget.User);
            }

            try
            {
                // Also writes the value straight into the user's Environment registry key; any
                // failure here is ignored.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Environment", true);
                if (key == null)
                {
                    key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Environment");
                }
                if (key != null)
                {
                    key.SetValue("TordaRixUserPath", user_dir);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 进程 ID
        /// </summary>
        public static int PID
        {
            get
            {
                // A missing or unreadable value gives 0, which means no process is recorded.
                int pid = _Get(section_app, "PID", 0);
                if (pid > 0)
                {
                    try
                    {
                        // GetProcessById throws when no process has that id, so reaching the
                        // return means a process with this id is running now.
                        System.Diagnostics.Process.GetProcessById(pid);
                        return pid;
                    }
                    catch
                    {
                        // The stale id is cleared in the file so later reads skip the process
                        // lookup.
                        _Set(section_app, "PID", 0);
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                _Set(section_app, "PID", value);
            }
        }

        /// <summary>
        /// 模式
        /// </summary>
        public static AT_NET_MODE_TYPE Mode
        {
            get
            {
                // The stored integer is cast straight to the enum, and default_mode is used when
                // the key is missing or not a number.
                return (AT_NET_MODE_TYPE)_Get(section_app, "ModeId", (int)default_mode);
            }
            set
            {
                // Updating default_mode means that if the key later disappears, reads fall back to
                // the last mode set here.
                default_mode = value;
                _Set(section_app, "ModeId", (int)default_mode);
                // The enum name is stored beside the numeric id; only ModeId is read back by the
                // getter.
                _Set(section_app, "Mode", default_mode.ToString());
                SetModeString(value);
            }
        }
        /// <summary>
        /// Stores the display text for a mode under ModeString, looked up by resource key in the
        /// application's resources.
        /// </summary>
        private static void SetModeString(AT_NET_MODE_TYPE value)
        {
            string modeString = string.Empty;
            switch (value)
            {
                case AT_NET_MODE_TYPE.AUTO:
                    modeString = App.Current.FindResource("_s_profile_auto").ToString();
                    break;
                case AT_NET_MODE_TYPE.FILE_SHARING:
                    modeString = App.Current.FindResource("_s_profile_file").ToString();
                    break;
                case AT_NET_MODE_TYPE.GAMING:
                    modeString = App.Current.FindResource("_s_profile_game").ToString();
                    break;
                case AT_NET_MODE_TYPE.MEDIA_STREAMING:
                     modeString = App.Current.FindResource("_s_profile_media").ToString();
                    break;
                case AT_NET_MODE_TYPE.SMART:
                    modeString = App.Current.FindResource("_s_profile_smart").ToString();
                    break;
                case AT_NET_MODE_TYPE.USER_0:
                    modeString = App.Current.FindResource("_s_profile_user").ToString();
                    break;
                // Modes without a case here leave modeString empty, so an empty ModeString is
                // written.
                default: break;
            }

            _Set(section_app, "ModeString", modeString);
        }

        /// <summary>
        /// 是否接受软件协议
        /// </summary>
        public static bool Agreement
        {
            get
            {
                return _Get(section_app, "Agreement", false);
            }
            set
            {
                _Set(section_app, "Agreement", value);
            }
        }
        /// <summary>
        /// 系统代理状态
        /// </summary>
        public static bool Status
        {
            get
            {
                return _Get(section_app, "Status", true);
            }
            set
            {
                _Set(section_app, "Status", value);
            }
        }

        /// <summary>
        /// 是否联网查询
        /// </summary>
        public static bool OnlineQuery
        {
            get
            {
                return _Get(section_app, "OnlineQuery", true);
            }
            set
            {
                _Set(section_app, "OnlineQuery", value);
            }
        }

        /// <summary>
        /// 是否错误报告
        /// </summary>
        public static bool ErrorReport
        {
            get
            {
                return _Get(section_app, "ErrorReport", true);
            }
            set
            {
                _Set(section_app, "ErrorReport", value);
            }
        }

        /// <summary>
        /// 是否首次启动
        /// </summary>
        public static bool FirstStart
        {
            get
            {
                return _Get(section_app, "FirstStart", true);
            }
            set
            {
                _Set(section_app, "FirstStart", value);
            }
        }

        /// <summary>
        /// 软件语言
        /// </summary>
        public static CultureInfo Lang
        {
            get
            {
                // GetCultureInfo throws for a stored name it does not recognise; the 1024 argument
                // selects the string overload of _Get.
                return CultureInfo.GetCultureInfo( _Get(section_app, "Lang", default_lang, 1024));
            }
            set
            {
                // Keeping default_lang in step makes a later missing Lang key fall back to this
                // language.
                default_lang = value.Name;
                _Set(section_app, "Lang", value.Name);
                // The mode text is looked up and stored again after the new language name has been
                // written.
                SetModeString(Mode);
            }
        }

        /// <summary>
        /// 关闭窗口抑制
        /// </summary>
        public static bool CloseWindowSuppression
        {
            get
            {
                return _Get(section_close_win, "Suppression", false);
            }
            set
            {
                _Set(section_close_win, "Suppression", value);
            }
        }

        /// <summary>
        /// 关闭方式
        ///     1 退到托盘
        ///     2 退出软件
        /// </summary>
        public static int CloseMode
        {
            get
            {
                var ret = _Get(section_close_win, "Mode", 1);
                // Any stored value other than 1 or 2, such as 0 or 5, reads as 1.
                return ret == 1 || ret == 2 ? ret : 1;
            }
            set
            {
                // Values other than 1 or 2 are ignored silently, leaving the stored mode as it
                // was.
                if (value == 1 || value == 2)
                    _Set(section_close_win, "Mode", value);
            }
        }

        /// <summary>
        /// 再次介绍出接口GetPrivateProfileString读取string类型的数据
        /// </summary>
        /// <param name="section">段落</param>
        /// <param name="key">键</param>
        /// <param name="defaultValue">当指定段落下没有找到对应的键时的默认值</param>
        /// <param name="maxValueLen">ini配置文件中Value的缓存大小，如果超过这个值，那么会将value的前size位复制到retVal中</param>
        /// <returns></returns>
        public static string _Get(string section, string key, string defaultValue = "", int maxValueLen = 1024)
        {
            // The native call writes at most maxValueLen characters including the terminator; the
            // capacity falls back to 16 only when maxValueLen is not positive.
            var sb = new System.Text.StringBuilder(maxValueLen > 0 ? maxValueLen : 16);
            // When the key is missing the API copies defaultValue into the buffer, so the result
            // is then the default text.
            GetPrivateProfileString(section, key, defaultValue, sb, maxValueLen, ini);
            return sb.ToString();
        }

        /// <summary>
        /// 再次介绍出接口GetPrivateProfileString读取string类型的数据
        /// </summary>
        /// <param name="section">段落</param>
        /// <param name="key">键</param>
        /// <param name="defaultValue">当指定段落下没有找到对应的键时的默认值</param>
        /// <returns></returns>
        public static int _Get(string section, string key, int defaultValue = 0)
        {
            var sb = new System.Text.StringBuilder(64);
            // The default goes in as text, so a missing key yields it as a string that then parses
            // back to the same number.
            GetPrivateProfileString(section, key, defaultValue.ToString(), sb, 64, ini);
            var value = sb.ToString();
            int ret;
            // A value that is present but not an integer, such as "abc", also yields defaultValue.
            if (!int.TryParse(value, out ret))
                return defaultValue;
            return ret;
        }

        /// <summary>
        /// 再次介绍出接口GetPrivateProfileString读取Bool类型的数据
        /// </summary>
        /// <param name="section">段落</param>
        /// <param name="key">键</param>
        /// <param name="defaultValue">当指定段落下没有找到对应的键时的默认值</param>
        /// <returns></returns>
        public static bool _Get(string section, string key, bool defaultValue = true)
        {
            var sb = new System.Text.StringBuilder(64);
            // Bools are stored as "1" and "0", the same form _Set(bool) writes.
            GetPrivateProfileString(section, key, defaultValue ? "1" : "0", sb, 64, ini);
            var value = sb.ToString();
            int ret;
            if (!int.TryParse(value, out ret))
                return defaultValue;
            // Only an exact 1 counts as true: "2" or "0" gives false, while "yes" fails to parse
            // and gives defaultValue.
            if (ret != 1)
                return false;
            return true;
        }

        /// <summary>
        /// 读取ini文件中的多字节编码
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <param name="maxValueLen"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string _GetMultibyte(string section, string key, string defaultValue = "", int maxValueLen = 1024, string encoding = "UTF-8")
        {
            // Reads raw bytes so the caller can pick the text encoding instead of relying on the
            // ANSI code page.
            byte[] buffer = new byte[maxValueLen];

            // A null default makes a missing key copy nothing, so count is 0 and defaultValue is
            // returned; an empty stored value also returns defaultValue.
            int count = GFConfig.GetPrivateProfileString(section, key, null, buffer, maxValueLen, ini);

            if (count > 0)
            {
                // count does not include the terminator, so only the value bytes are decoded.
                return Encoding.GetEncoding(encoding).GetString(buffer, 0, count);
            }
            else
                return defaultValue;
        }

        /// <summary>
        /// 再次介绍WritePrivateProfileString写动作方法
        /// </summary>
        /// <param name="section">段落</param>
        /// <param name="key">键</param>
        /// <param name="value">要写的值</param>
        /// <returns></returns>
        public static bool _Set(string section, string key, string value)
        {
            // The lock keeps two threads of this process from writing the file at the same moment.
            lock (locker)
            {
                return WritePrivateProfileString(section, key, value, ini);
            }
        }

        /// <summary>
        /// 再次介绍WritePrivateProfileString写动作方法
        /// </summary>
        /// <param name="section">段落</param>
        /// <param name="key">键</param>
        /// <param name="value">要写的值</param>
        /// <returns></returns>
        public static bool _Set(string section, string key, int value)
        {
            lock (locker)
            {
                // The number is stored as decimal text, which the int _Get overload parses back.
                return WritePrivateProfileString(section, key, value.ToString(), ini);
            }
        }

        /// <summary>
        /// 再次介绍WritePrivateProfileString写动作方法
        /// </summary>
        /// <param name="section">段落</param>
        /// <param name="key">键</param>
        /// <param name="value">要写的值</param>
        /// <returns></returns>
        public static bool _Set(string section, string key, bool value)
        {
            lock (locker)
            {
                // True and false are written as "1" and "0", so the bool _Get overload reads them
                // back unchanged.
                return WritePrivateProfileString(section, key, value ? "1" : "0", ini);
            }
        }

        /// <summary>
        /// 写入二进制码
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool _Set(string section, string key, byte[] value)
        {
            lock (locker)
            {
                // Uses the byte-array import, so the bytes are passed through to the native call
                // without string conversion.
                return WritePrivateProfileString(section, key, value, ini);
            }
        }
    }
}
