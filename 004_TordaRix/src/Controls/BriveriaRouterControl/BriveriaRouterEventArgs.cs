/*
 * Event data carrying which router button was pressed and that router's info.
 */
using System;

namespace TordaRix.Controls.BriveriaRouterControl
{
    public class BriveriaRouterEventArgs : EventArgs
    {
        public RouterEventType Type { get; set; }
        public BriveriaRouterInfo RouterInfo { get; set; }
    }
}
