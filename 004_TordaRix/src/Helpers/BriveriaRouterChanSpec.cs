/*
 * Holds two untyped public list fields, chanlist and chanspec, with no behavior.
 */
using System.Collections.Generic;

namespace TordaRix.Helpers
{
    public class BriveriaRouterChanSpec
    {

        public System.Collections.IList chanlist;
        public System.Collections.IList chanspec;

        /// <summary>
        /// Leaves both lists null until callers assign them.
        /// </summary>
        public BriveriaRouterChanSpec()
        {
        }


    }
}
