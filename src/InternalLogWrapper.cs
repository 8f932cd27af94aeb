/// <summary>
/// A named logger writing through the engine's log; a message is written only when LogLevel is
/// set high enough for it.
/// </summary>
public class InternalLogWrapper
{
    public enum ELogLevel
    {
        None,
        Warning
    }

    #region Fields

    private readonly string m_Name;

    #endregion

    #region Properties

    public ELogLevel LogLevel { get; set; }

    #endregion

    #region Constructors

    public InternalLogWrapper(string aName)
    {
        m_Name = aName;
        LogLevel = ELogLevel.Warning;
    }

    #endregion

    public void Warn(object aMessage, UnityEngine.Object aContext)
    {
        if (LogLevel >= ELogLevel.Warning)
        {
            UnityEngine.Debug.LogWarning(string.Format("[{0}] {1}", m_Name, aMessage), aContext);
        }
    }

    public void WarnFormat(string aFormat, params object[] aArgs)
    {
        Warn(string.Format(aFormat, aArgs), null);
    }
}
