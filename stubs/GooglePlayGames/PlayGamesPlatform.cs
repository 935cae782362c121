// Stand-in for Google Play Games sign-in. It is not Google's service: the phone's Google account
// is a setting (the example's --account), and sign-in answers on a later frame.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static Dictionary<string, string> issuedCodes = new Dictionary<string, string>();
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        // The phone's Google account; null when none is set.
        public static string DeviceAccount;
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        public ILocalUser localUser => user;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        // A code that the server maps back to the signed-in account.
        public string GetServerAuthCode()
        {
            if (user.Email == null)
            {
                return null;
            }
            string code = Guid.NewGuid().ToString("N");
            issuedCodes[code] = user.Email;
            return code;
        }

        internal static string AccountFor(string code)
        {
            return code != null && issuedCodes.TryGetValue(code, out string account) ? account : null;
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string Email { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            string account = PlayGamesPlatform.DeviceAccount;
            Engine.Later(() =>
            {
                Email = account;
                callback(account != null);
            });
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                return this;
            }

            public Builder RequestIdToken()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
