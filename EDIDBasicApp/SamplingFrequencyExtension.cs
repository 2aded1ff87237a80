/*
 * Turns a SamplingFrequency name into display text.
 */
using BRIVIRIO.EDID.Application;
using System.Text.RegularExpressions;

namespace EDIDBasicApp;

static class SamplingFrequencyExtension
{
    private static Regex Regex { get; } = new Regex("_");
    /// <summary>
    /// Drops the first underscore and turns the rest into dots, e.g. "_A_B" gives "A.B".
    /// </summary>
    public static string ToText(this SamplingFrequency samplingFrequency) => Regex.Replace(Enum.GetName(typeof(SamplingFrequency), samplingFrequency), "", 1).Replace("_", ".");
}
