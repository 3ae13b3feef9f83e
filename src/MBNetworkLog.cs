/*
 * Writes log lines with a long date and time prefix to a given TextWriter; exceptions are caught
 * and reported through MBUtil.Log.
 */
using System;
using System.IO;
using System.Reflection;

public class MBNetworkLog
{
    public static string m_exePath = string.Empty;

    public MBNetworkLog() { }

    public MBNetworkLog(string logMessage) { LogWrite(logMessage); }

    public static void LogWrite(string logMessage)
    {
        m_exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        try
        {
        }
        catch (Exception ex)
        {
            MBUtil.Log("LogWriteException" + ex.Message);
        }
    }

    public static void Log(string logMessage, TextWriter txtWriter)
    {
        try
        {
            // Each line is formatted as "[long date][long time] : message".
            txtWriter.WriteLine("[{0}][{1}] : {2}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(), logMessage);
        }
        catch (Exception ex)
        {
            MBUtil.Log("LogException" + ex.Message);
        }
    }
}
