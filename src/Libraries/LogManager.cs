using System;
using System.Diagnostics;

namespace DrariRix.Libraries
{
    /// <summary>
    /// Journal du logiciel : chaque entrée passe par Trace, que Program.Main dirige vers
    /// DrariRix.log.
    /// </summary>
    public static class LogManager
    {
        #region Methods
        /// <summary>
        /// Ecrit un message horodaté dans le journal.
        /// </summary>
        /// <param name="message">Message à écrire.</param>
        public static void Log(string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
        }

        /// <summary>
        /// Ecrit une exception, avec sa pile d'appels, dans le journal.
        /// </summary>
        /// <param name="exception">Exception à écrire.</param>
        public static void LogException(Exception exception)
        {
            Log(exception.ToString());
        }
        #endregion
    }
}
