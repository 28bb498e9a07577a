// CulturesHelper
using System.Windows;
using System.Resources;


namespace TordaRix.Helpers
{
    public class CulturesHelper : GameTurbo.Helpers.GHelper<CulturesHelper>
    {
        private TordaRix.CulturesHelper culture_helper;
        private CulturesHelper()
        {
            // Each instance wraps its own TordaRix.CulturesHelper, a different class that has the
            // same short name.
            culture_helper = new TordaRix.CulturesHelper();
        }
    }
}
