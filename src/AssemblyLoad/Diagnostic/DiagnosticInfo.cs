using System;
using System.Collections.Generic;

namespace torneTec.HostCoreServer.AssemblyLoad.Diagnostic
{
    /// <summary>
    /// Forwards diagnostic information about load exceptions to the common assembly loader.
    /// </summary>
    public static class DiagnosticInfo
    {
        private static List<Exception> typeLoadExceptions = new List<Exception>();
        private static List<Exception> assemblyLoadExceptions = new List<Exception>();

        /// <summary>
        /// Logs the type load exception.
        /// </summary>
        /// <param name="e">The type load exception.</param>
        public static void OnTypeLoadException(Exception e)
        {
            // Forwards to the common loader, which records the exception.
            torneTec.Common.AssemblyLoader.Diagnostic.DiagnosticInfo.OnTypeLoadException(e);
        }

        /// <summary>
        /// Logs the assembly load exceptions.
        /// </summary>
        /// <param name="e">The assembly load exception.</param>
        public static void OnAssemblyLoadExceptions(Exception e)
        {
            torneTec.Common.AssemblyLoader.Diagnostic.DiagnosticInfo.OnAssemblyLoadExceptions(e);
        }

        /// <summary>
        /// Writes exception information.
        /// </summary>
        public static void WriteDebugInfo()
        {
            // Writes what the common loader has recorded through the two calls above.
            torneTec.Common.AssemblyLoader.Diagnostic.DiagnosticInfo.WriteDebugInfo();
        }
    }
}
