// Stand-in for the maker's logging library (Logger), which can't be had: only what
// CreateExchangeMailBox calls. Each call appends one line to <name>.log in the program's base directory.
using System;
using System.IO;

namespace Logger
{
    public class ExceptionLogger
    {
        private readonly string m_strLogFile;

        public ExceptionLogger(string p_strName)
        {
            m_strLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p_strName + ".log");
        }

        public void LogError(string p_strClassName, string p_strMethodName, Exception p_objException)
        {
            LogError(p_strClassName, p_strMethodName, null, p_objException);
        }

        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage)
        {
            LogError(p_strClassName, p_strMethodName, p_strMessage, null);
        }

        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage, Exception p_objException)
        {
            string l_strLine = String.Join("\t", DateTime.Now.ToString("s"), p_strClassName, p_strMethodName, p_strMessage,
                p_objException == null ? null : p_objException.Message);
            lock (this)
                File.AppendAllText(m_strLogFile, l_strLine + Environment.NewLine);
        }
    }
}
