using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.IO;
using System.Globalization;

using AT.Lib;

namespace TordaRix
{
    /// <summary>
    /// Finds languages from the *.xaml files in the Cultures folder beside the executable and
    /// merges the chosen one into the application resources.
    /// </summary>
    public class CulturesHelper
    {
        // Languages
        private static bool exists = false;
        private static string folder = "Cultures";
        private static List<CultureInfo> langs = new List<CultureInfo>(); //Languages

        /// <summary>
        /// Static and shared by every instance; only the first constructor call fills it.
        /// </summary>
        public static List<CultureInfo> Languages { get { return langs; } }

        /// <summary>
        /// Load Languages
        /// </summary>
        public CulturesHelper()
        {
            Load();
        }

        /// <summary>
        /// Load
        /// </summary>
        private void Load()
        {
            //collect culture file in the Culture folder
            if (exists) return;

            CultureInfo culture = new CultureInfo("")
            ;
            foreach (var file in Directory.GetFiles(Path.Combine(ATWin.ExeDir, folder))
                .Where(s => s.ToLower().EndsWith("xaml")).ToList())
            {
                try
                {
                    // The file name minus ".xaml" must be a culture name, e.g. "de-DE.xaml" gives
                    // de-DE; an unknown name shows a message box and rethrows.
                    culture = CultureInfo.GetCultureInfo(Path.GetFileName(file).Replace(".xaml", ""));
                    if (culture != null) langs.Add(culture);
                }
                catch
                {
                    MessageBox.Show("Failed to load culture resources!", "Error", MessageBoxButton.OK);
                    throw;
                }
            }

            // Applies the saved language only when at least one file was found.
            if (langs.Count > 0) Change(GFConfig.Lang);

            exists = true;
        }

        /// <summary>
        /// Change Language
        /// </summary>
        public void Change()
        {
            // Re-applies the language stored in the configuration.
            Change(GFConfig.Lang);
        }

        /// <summary>
        /// Change CultureInfo
        /// </summary>
        public void Change(CultureInfo culture)
        {
            // A culture with no file in the folder is replaced by en-US.
            if (!langs.Contains(culture)) {
                culture = CultureInfo.GetCultureInfo("en-US");
            }

            string path = Path.Combine(ATWin.ExeDir, folder, culture.Name + ".xaml");
            try
            {
                //If app language not exist, load default language
                if (!File.Exists(path))
                {
                    culture = CultureInfo.GetCultureInfo("en-US");
                    path = Path.Combine(ATWin.ExeDir, folder, "en-US.xaml");
                }

                // Each call adds another dictionary; for duplicate keys WPF uses the last merged
                // one, so the newest language wins.
                using (var stream = new FileStream(path, FileMode.Open))
                {
                    var dict = XamlReader.Load(stream) as ResourceDictionary;
                    (Application.Current as App).Resources.MergedDictionaries.Add(dict);
                }

                //Save default language
                GFConfig.Lang = culture;
            }
            catch
            {
                MessageBox.Show("Failed to find culture files, " + path, "Error");
                throw;
            }
        }

        /// <summary>
        /// Change currect cultureInfo
        /// </summary>
        public void ChangeCurrent()
        {
            // Get current culture
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            // Walks from a specific culture to its parents, e.g. fr-CA then fr, stopping at the
            // first one with a file; the invariant culture, its own parent, ends the walk.
            while (currentCulture != null && !currentCulture.Equals(CultureInfo.InvariantCulture))
            {
                if (CulturesHelper.Languages.Contains(currentCulture))
                {
                    Change(currentCulture);
                    return;
                }
                else
                {
                    currentCulture = currentCulture.Parent;
                }
            }

            Change();
        }
    }
}
