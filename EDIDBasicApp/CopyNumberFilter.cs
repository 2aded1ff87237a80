/*
 * Declares an immutable positional record that holds an integer, an integer array and a string.
 */
using System;
using System.Runtime;
using System.Windows.Forms;

using BRIVIRIO.EDID;
using BRIVIRIO.EDID.Infrastracture;
using ValnoLio;

using Newtonsoft.Json.Linq;

using Action = System.Action;

namespace EDIDBasicApp
{
    /// <summary>
    /// Record equality compares the Maximuns array by reference, not by its elements.
    /// </summary>
    record CopyNumberFilter(int Pattern, int[] Maximuns, string Target)
    { }
}
