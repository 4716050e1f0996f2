/*
 * Writes log lines through System.Diagnostics.Trace, each starting with its level and a bracketed
 * tag.
 */
using System;
using System.Diagnostics;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// Diagnostic log; entries go to the trace listeners.
    /// </summary>
    public static class Logger
    {
        public static void LogError(Exception ex, string tag, params string[] extra)
        {
            // Interpolating ex uses its ToString, which includes the type, message and stack
            // trace; the extra strings are joined with spaces.
            Trace.WriteLine($"ERROR [{tag}] {ex} {string.Join(" ", extra)}");
        }

        public static void LogWarning(string message, string tag, string script, string url)
        {
            // The url is written before the script, the reverse of the parameter order.
            Trace.WriteLine($"WARNING [{tag}] {message} {url} {script}");
        }

        public static void LogDiagnostic(string message, string tag = null, string extra = null, string json = null)
        {
            // Null parts become empty text, so a missing tag shows as "[]".
            Trace.WriteLine($"DIAGNOSTIC [{tag}] {message} {extra} {json}");
        }
    }
}
