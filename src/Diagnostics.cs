using System;
using System.IO;

namespace DRAVALIN.Diagnostics
{
    public enum LOG_TYPE
    {
        LOG_ERROR,
        WARNING,
        ERROR,
    }

    /// <summary>
    /// An error the library reports by message alone, for example a caught exception's text.
    /// </summary>
    public class UtException : Exception
    {
        public UtException(string aMessage)
            : base(aMessage)
        {
        }
    }

    /// <summary>
    /// Writes the errors the library catches to text logs in the application's base folder, one
    /// line each: time, type and message. Device threads and the UI thread may log at once.
    /// </summary>
    public class UtLogHandler
    {
        private const string DEFAULT_LOGNAME = "Log";

        #region data members
        private static readonly UtLogHandler m_Instance = new UtLogHandler();
        private readonly object m_Lock = new object();
        #endregion

        #region constructor
        private UtLogHandler()
        {
        }
        public static UtLogHandler Instance()
        {
            return m_Instance;
        }
        #endregion

        #region public functions
        public void HandleLog(LOG_TYPE aType, Exception aException)
        {
            HandleLog(aType, aException, DEFAULT_LOGNAME);
        }
        /// <summary>
        /// Appends to the file aLogName.log, so "Error" writes Error.log beside the program. A
        /// message of several lines, such as a stack trace, is joined into the one line.
        /// </summary>
        public void HandleLog(LOG_TYPE aType, Exception aException, string aLogName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, aLogName + ".log");
            string message = aException.Message.Replace(Environment.NewLine, " ");
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}{3}", DateTime.Now, aType, message, Environment.NewLine);

            lock (m_Lock) {
                File.AppendAllText(path, line);
            }
        }
        #endregion
    }
}
