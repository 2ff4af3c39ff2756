// Stand-in for UnityEngine.Social (the platform sign-in): Authenticate answers through its callback on the next frame.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public string userName { get; private set; } = "";
            public string id { get; private set; } = "0";
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { Authenticate((ok, msg) => callback?.Invoke(ok)); }
            public void Authenticate(Action<bool, string> callback)
            {
                Engine.OnFrame(() =>
                {
                    authenticated = signInSucceeds;
                    if (authenticated) { userName = signInUserName; id = signInUserId; }
                    callback?.Invoke(authenticated, authenticated ? null : "Authentication failed");
                    return false;
                });
            }
        }

        // What the next sign-in answers (stand-in settings).
        public static bool signInSucceeds = true;
        public static string signInUserName = "Player";
        public static string signInUserId = "local-player-1";
        static ILocalUser user = new LocalUser();

        static Social() { Engine.ResetHooks += () => user = new LocalUser(); }

        public static ILocalUser localUser { get { return user; } }
    }
}
