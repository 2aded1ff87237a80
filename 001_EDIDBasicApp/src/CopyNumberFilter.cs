using System;
using System.Reflection.Metadata.Ecma335;
using System.Runtime;
using System.Text.Json;
using System.Windows.Forms;
using AsideApplication;

using BRIVIRIO.EDID;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.MonitorVariants;
using ValnoLio;

using Newtonsoft.Json.Linq;

using Action = System.Action;

namespace EDIDBasicApp
{
    /// <summary>
    /// Record equality compares Maximuns by array reference, not by its elements.
    /// </summary>
    record CopyNumberFilter(int Pattern, int[] Maximuns, string Target)
    { }
}
