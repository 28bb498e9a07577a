using System.ComponentModel;
using System.Windows;
using Newtonsoft.Json;
using TordaRix.Controls.BriveriaRouterControl;
using static DUTUtil.DUTResultMsg;

namespace TordaRix.Pages
{
    /// <summary>
    /// The game boost window of a router: its model, address, mode and game boost state, bound to
    /// the router info, which raises its changes. Its button switches game boost on or off.
    /// </summary>
    public partial class TordaRixWindow : Window
    {
        BriveriaRouterInfo router_info;

        public TordaRixWindow(BriveriaRouterInfo router_info)
        {
            this.router_info = router_info;
            this.DataContext = router_info;
            InitializeComponent();
        }

        private void btnGameBoost_Click(object sender, RoutedEventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();
            // Runs on the worker thread: off when on; else on, as adaptive type 0 with the router's
            // own adaptive upload, download and customize list. The router is then read again.
            worker.DoWork += (object asyncSender, DoWorkEventArgs args) => {
                DUT_RESULT result;
                var adaptive = router_info.Authorization.Adaptive;
                if (router_info.GameBoost) {
                    TordaRix.Helpers.BriveriaRouter.DisableQoS(router_info.ip, router_info.Account, router_info.Password, out result);
                } else {
                    TordaRix.Helpers.BriveriaRouter.EnableQoSAdaptive(router_info.ip, router_info.Account, router_info.Password, 0, adaptive.Upload, adaptive.Download, JsonConvert.SerializeObject(new { customize = adaptive.Customize }), out result);
                }
                router_info.Connect();
                args.Result = result;
            };
            worker.RunWorkerCompleted += (object asyncSender, RunWorkerCompletedEventArgs args) => {
                btnGameBoost.IsEnabled = true;
                if ((DUT_RESULT)args.Result != DUT_RESULT.DUT_RESULT_SUCCESS) {
                    TordaRix.Helpers.BriveriaRouter.Instance.ShowMsgBox((DUT_RESULT)args.Result);
                }
            };
            btnGameBoost.IsEnabled = false;
            worker.RunWorkerAsync();
        }
    }
}
