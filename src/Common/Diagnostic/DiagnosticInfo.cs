using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace torneTec.Common.AssemblyLoader.Diagnostic
{
    /// <summary>
    /// Keeps the exceptions of failed type and assembly loads and writes them to the trace listeners.
    /// </summary>
    public static class DiagnosticInfo
    {
        private static List<Exception> typeLoadExceptions = new List<Exception>();
        private static List<Exception> assemblyLoadExceptions = new List<Exception>();

        /// <summary>
        /// Keeps the type load exception.
        /// </summary>
        /// <param name="e">The type load exception.</param>
        public static void OnTypeLoadException(Exception e)
        {
            typeLoadExceptions.Add(e);
        }

        /// <summary>
        /// Keeps the assembly load exception.
        /// </summary>
        /// <param name="e">The assembly load exception.</param>
        public static void OnAssemblyLoadExceptions(Exception e)
        {
            assemblyLoadExceptions.Add(e);
        }

        /// <summary>
        /// Writes each kept exception with Trace.WriteLine.
        /// </summary>
        public static void WriteDebugInfo()
        {
            foreach (Exception e in typeLoadExceptions)
            {
                Trace.WriteLine(String.Format("Type load exception: {0}", e));
            }

            foreach (Exception e in assemblyLoadExceptions)
            {
                Trace.WriteLine(String.Format("Assembly load exception: {0}", e));
            }
        }
    }
}
