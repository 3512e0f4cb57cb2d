using PlayFab.Internal;
using UnityEngine;
#if UNITY_4_3 || UNITY_4_5 || UNITY_4_6 || UNITY_5_0 || (!UNITY_5_1 && UNITY_5)
using PlayFab.Json;
#else
using PlayFab.SimpleJson;
#endif

public class PlayFabSharedSettings : ScriptableObject
{
    /// <summary>
    /// PlayFab Title Id: Settings for Production
    /// </summary>
    public string TitleId;

    /// <summary>
    /// Optional Title Base Url:  In the event you're using many consecutive PlayFab titles for development or production purposes, it can be
    /// useful to set the base url once, and share it amongst all the titles you're using.
    /// </summary>
    public string ProductionEnvironmentUrl = "";

    /// <summary>
    /// Get/Set the method used to make all WebRequests PlayFab instance
    /// </summary>
    public PlayFab.WebRequestType RequestType;

    /// <summary>
    /// Get/Set the duration a PlayFab instance will wait for a WebRequest to conclude
    /// </summary>
    public int RequestTimeout = 2000;

    /// <summary>
    /// Get/Set whether the HttpWebRequest makes KeepAlive calls
    /// </summary>
    public bool RequestKeepAlive = true;

    /// <summary>
    /// On the editor, we may ask for compression for serialized editor content
    /// </summary>
    public bool CompressApiData = true;

    public PlayFab.PlayFabLogLevel LogLevel = PlayFab.PlayFabLogLevel.Warning | PlayFab.PlayFabLogLevel.Error;
    public string LoggerHost = "";
    public int LoggerPort;
    public bool EnableRealTimeLogging;
    public int LogCapLimit = 30;
}
