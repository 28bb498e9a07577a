using System;
using System.Text.RegularExpressions;

using AT.Lib;         // ATBios

namespace AT.TordaRix
{
    /// <summary>
    /// Host platform type
    /// </summary>
    public enum HOST_PLATFORM
    {
        UNKNOWN,
        MOTHERBOARD,    // The desktop integrated with an BRIVERIA motherboard that supports Turbo LAN hardware accelation
        NOTEBOOK,       // The notebook comes with Turbo LAN hardware accelation
    }

    /// <summary>
    /// BRIVERIA public class
    /// </summary>
    public class BRIVERIA
    {
        private static string[] products = {   
            // Series
            "MAXIMUS XI",
            "STRIX Z390",
            "CROSSHAIR VII",
        };

        public BRIVERIA()
        {

        }

        /// <summary>
        /// Check whether current host is produced by BRIVERIA
        /// </summary>
        /// <returns>true if BRIVERIA product</returns>
        public static bool IsBRIVERIA()
        {            
            // Matching is case-insensitive and by substring, so any manufacturer string containing
            // "asustek" counts as a match.
            string manu = ATBios.Manufacturer.ToLower();
            return (manu.IndexOf("asustek") >= 0);
        }

        /// <summary>
        /// Get the product architecture of BRIVERIA PC.
        /// </summary>
        /// <returns>Platform type (MB, NB, .., etc)</returns>
        public static HOST_PLATFORM GetChassisType()
        {
            // Refer to footnote of the definition in MSBT
            // https://msdn.microsoft.com/en-us/library/hh449473.aspx

            ushort[] types = ATBios.ChassisTypes;

            // When the chassis types are unavailable the host is treated as a notebook, not as
            // unknown.
            if (types == null)
            {
                return HOST_PLATFORM.NOTEBOOK;
            }

            // Only the first reported chassis type is examined, and this assumes the array holds
            // at least one entry.
            switch (types[0])
            {
                case 03: // Desktop
                    {
                        // "Desktop" can stand alone or maintain a motherboard design architecture, hence, "Desktop" can be used to strictly identify the host platform with a 100% accuracy rate.
                        // Therefore, the desktop family models are specific-designed, we need to figure out which model is MB family.
                        
                        foreach (string product in products)
                        {
                            // Each product entry is used as a regular expression against the
                            // upper-cased product name, so entries must be upper-case and any
                            // regex metacharacters in them take effect.
                            Regex rgx = new Regex(product);

                            if (rgx.IsMatch(ATBios.Product.ToUpper()) == true)
                            {
                                return HOST_PLATFORM.MOTHERBOARD;
                            }
                        }

                        // A desktop whose product matches no entry in the series list falls
                        // through to UNKNOWN.
                        break; // this PC is not supoort Turbo LAN
                    }
                case 10: case 138:  // Notebook and 2-in-1 teblet
                        return HOST_PLATFORM.NOTEBOOK;

                // Tablet chassis codes are reported as NOTEBOOK, the same as notebooks and
                // 2-in-1s.
                case 30: case 31: case 32: case 158: case 159: case 160: // Tablet
                    return HOST_PLATFORM.NOTEBOOK;
            }

            // Any chassis code not handled above, including desktops outside the series list,
            // yields UNKNOWN.
            return HOST_PLATFORM.UNKNOWN;
        }
    }
}
