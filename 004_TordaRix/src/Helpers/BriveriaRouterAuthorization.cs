/*
 * Gives the shape of the JSON returned by the Authorization call: the shared Result and ResultMsg
 * plus whether QoS is on, its type, and the upload, download and customize settings of the
 * adaptive and traditional modes.
 */
using TordaRix.Controls.BriveriaRouterControl;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace TordaRix.Helpers
{
    public class BriveriaRouterAdaptive
    {
        public int Type { get; set; }
        public int Upload { get; set; }
        public int Download { get; set; }
        public IList<int> Customize { get; set; }
    }
    public class BriveriaRouterTraditional
    {
        public int Upload { get; set; }
        public int Download { get; set; }
    }
    public class BriveriaRouterAuthorization : BriveriaRouterResult
    {
        public bool QoSEnable { get; set; }
        public int QoSType { get; set; }
        public BriveriaRouterAdaptive Adaptive { get; set; }
        public BriveriaRouterTraditional Traditional { get; set; }
    }
}
