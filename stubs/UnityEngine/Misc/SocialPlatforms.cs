// Stand-in for UnityEngine.SocialPlatforms (Unity engine): src only imports the namespace, so it holds just one
// type (a namespace needs a member to exist) and there is no platform to sign in to.
namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }
}
