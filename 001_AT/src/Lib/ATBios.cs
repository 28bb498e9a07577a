using System;
using System.Management;   // WMI

namespace AT.Lib
{
    /// <summary>
    /// System information from the SMBIOS tables, read through WMI. Where WMI can not answer (no
    /// WMI service, or a runtime without System.Management such as Mono) the values are
    /// unavailable: empty strings, and null chassis types.
    /// </summary>
    public class ATBios
    {
        /// <summary>
        /// Maker of the mainboard, ex: "ASUSTeK COMPUTER INC."
        /// </summary>
        public static string Manufacturer
        {
            get
            {
                return (Query("Win32_BaseBoard", "Manufacturer") as string) ?? "";
            }
        }

        /// <summary>
        /// Product name of the mainboard, ex: "ROG MAXIMUS XI HERO"
        /// </summary>
        public static string Product
        {
            get
            {
                return (Query("Win32_BaseBoard", "Product") as string) ?? "";
            }
        }

        /// <summary>
        /// SMBIOS chassis type codes of the system enclosure (3 desktop, 10 notebook, ...)
        /// </summary>
        public static ushort[] ChassisTypes
        {
            get
            {
                return Query("Win32_SystemEnclosure", "ChassisTypes") as ushort[];
            }
        }

        /// <summary>
        /// The property of the first instance of a WMI class, null when unavailable.
        /// </summary>
        private static object Query(string wmi_class, string property)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmi_class))
                {
                    foreach (ManagementBaseObject obj in searcher.Get())
                    {
                        return obj[property];
                    }
                }
            }
            catch { }
            return null;
        }
    }
}
