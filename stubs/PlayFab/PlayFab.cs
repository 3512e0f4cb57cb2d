// Stand-in for the PlayFab SDK (a hosted game backend): the settings enums src's PlayFabSharedSettings
// serializes. src makes no PlayFab API call, so no call path exists here and no server is contacted.
using System;

namespace PlayFab
{
    public enum WebRequestType
    {
        UnityWww,
        HttpWebRequest,
        UnityWebRequest,
        CustomHttp,
    }

    [Flags]
    public enum PlayFabLogLevel
    {
        None = 0,
        Debug = 1 << 0,
        Info = 1 << 1,
        Warning = 1 << 2,
        Error = 1 << 3,
        All = Debug | Info | Warning | Error,
    }
}

// src imports these namespaces without using anything from them.
namespace PlayFab.Internal { internal static class NamespaceAnchor { } }
namespace PlayFab.Json { internal static class NamespaceAnchor { } }
namespace PlayFab.SimpleJson { internal static class NamespaceAnchor { } }
