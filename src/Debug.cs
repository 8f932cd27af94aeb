using System;
using System.Collections.Generic;

/// <summary>
/// The project's logging entry point: hands out named loggers.
/// </summary>
public static class Debug
{
    #region Fields

    private static readonly Dictionary<string, InternalLogWrapper> m_Loggers = new Dictionary<string, InternalLogWrapper>();

    #endregion

    public static string GenerateLoggerName(Type aType, string aSuffix)
    {
        return string.IsNullOrEmpty(aSuffix) ? aType.FullName : aType.FullName + "." + aSuffix;
    }

    /// <summary>
    /// The same name gives the same logger, so its LogLevel can be set from anywhere.
    /// </summary>
    public static InternalLogWrapper GetInternalLogger(string aName)
    {
        InternalLogWrapper lLogger;
        if (!m_Loggers.TryGetValue(aName, out lLogger))
        {
            lLogger = new InternalLogWrapper(aName);
            m_Loggers.Add(aName, lLogger);
        }
        return lLogger;
    }
}
