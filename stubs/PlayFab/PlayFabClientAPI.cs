// Stand-in for the game's PlayFab title and the client API that reaches it. It is not PlayFab:
// each call acts on an in-memory title when it is made and answers on a later frame, as the SDK
// does after its web request; players are kept in a JSON file when the example names one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GooglePlayGames;
using PlayFab.ClientModels;
using PlayFab.EntityModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId = "StandIn";
    }

    public enum PlayFabErrorCode
    {
        NotAuthenticated,
        AccountNotFound,
        InvalidGoogleToken,
        InsufficientFunds,
        CatalogNotFound,
        CloudScriptNotFound
    }

    public class PlayFabError
    {
        public string ApiEndpoint;
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return ApiEndpoint + ": " + Error + " - " + ErrorMessage;
        }

        public override string ToString()
        {
            return GenerateErrorReport();
        }
    }

    public static class PlayFabTitle
    {
        public class Player
        {
            public string PlayFabId;
            public string GoogleAccount;
            public Dictionary<string, int> Currencies = new Dictionary<string, int>();
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        private class CatalogFile
        {
            public string CatalogVersion { get; set; }
            public List<CatalogItem> Catalog { get; set; }
        }

        private static JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        private static Dictionary<string, List<CatalogItem>> catalogs = new Dictionary<string, List<CatalogItem>>();
        private static string file;

        public static List<Player> Players { get; private set; } = new List<Player>();
        internal static Player SignedIn;

        // Opens the title's players from the file, or none when there is none yet.
        public static void Open(string playersFile)
        {
            file = playersFile;
            Players = file != null && File.Exists(file) ? JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(file), Json) : new List<Player>();
            SignedIn = null;
        }

        // A catalog in PlayFab's export shape: {"CatalogVersion":..,"Catalog":[..]}.
        public static void AddCatalog(string json)
        {
            CatalogFile c = JsonSerializer.Deserialize<CatalogFile>(json, Json);
            catalogs[c.CatalogVersion] = c.Catalog;
        }

        internal static void Save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(Players, Json));
            }
        }

        internal static List<CatalogItem> FindCatalog(string version)
        {
            return catalogs.TryGetValue(version ?? "", out List<CatalogItem> items) ? items : null;
        }
    }

    public static class PlayFabClientAPI
    {
        private class Failure : Exception
        {
            public readonly PlayFabErrorCode Code;

            public Failure(PlayFabErrorCode code, string message) : base(message)
            {
                Code = code;
            }
        }

        // Acts on the title now; the callback gets the result or the error on a later frame.
        private static void Answer<T>(string api, Func<T> call, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            T result = default;
            PlayFabError error = null;
            try
            {
                result = call();
                PlayFabTitle.Save();
            }
            catch (Failure f)
            {
                error = new PlayFabError { ApiEndpoint = "/Client/" + api, Error = f.Code, ErrorMessage = f.Message };
            }
            Engine.Later(() =>
            {
                if (error == null)
                {
                    resultCallback?.Invoke(result);
                }
                else
                {
                    errorCallback?.Invoke(error);
                }
            });
        }

        private static PlayFabTitle.Player Me()
        {
            return PlayFabTitle.SignedIn ?? throw new Failure(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LoginWithGoogleAccount", () =>
            {
                string account = PlayGamesPlatform.AccountFor(request.ServerAuthCode) ?? throw new Failure(PlayFabErrorCode.InvalidGoogleToken, "Invalid server auth code");
                PlayFabTitle.Player player = PlayFabTitle.Players.Find(p => p.GoogleAccount == account);
                bool created = player == null;
                if (created)
                {
                    if (request.CreateAccount != true)
                    {
                        throw new Failure(PlayFabErrorCode.AccountNotFound, "No account for " + account);
                    }
                    player = new PlayFabTitle.Player { PlayFabId = NewId(), GoogleAccount = account };
                    PlayFabTitle.Players.Add(player);
                }
                PlayFabTitle.SignedIn = player;
                return new LoginResult
                {
                    PlayFabId = player.PlayFabId,
                    NewlyCreated = created,
                    EntityToken = new EntityTokenResponse { Entity = new EntityKey { Id = NewId(), Type = EntityTypes.title_player_account } }
                };
            }, resultCallback, errorCallback);
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetPlayerCombinedInfo", () =>
            {
                Me();
                PlayFabTitle.Player p = PlayFabTitle.Players.Find(x => x.PlayFabId == request.PlayFabId) ?? throw new Failure(PlayFabErrorCode.AccountNotFound, "No player " + request.PlayFabId);
                GetPlayerCombinedInfoRequestParams ask = request.InfoRequestParameters;
                return new GetPlayerCombinedInfoResult
                {
                    PlayFabId = p.PlayFabId,
                    InfoResultPayload = new GetPlayerCombinedInfoResultPayload
                    {
                        AccountInfo = ask.GetUserAccountInfo ? new UserAccountInfo { PlayFabId = p.PlayFabId } : null,
                        UserVirtualCurrency = ask.GetUserVirtualCurrency ? new Dictionary<string, int>(p.Currencies) : null,
                        PlayerProfile = ask.GetPlayerProfile ? new PlayerProfileModel { PlayerId = p.PlayFabId } : null,
                        PlayerStatistics = ask.GetPlayerStatistics ? p.Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList() : null,
                        UserData = ask.GetUserData ? p.Data.ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value }) : null,
                        TitleData = ask.GetTitleData ? new Dictionary<string, string>() : null,
                        UserInventory = ask.GetUserInventory ? new List<ItemInstance>() : null
                    }
                };
            }, resultCallback, errorCallback);
        }

        private static ModifyUserVirtualCurrencyResult Modify(string currency, int change)
        {
            PlayFabTitle.Player p = Me();
            p.Currencies.TryGetValue(currency, out int balance);
            if (balance + change < 0)
            {
                throw new Failure(PlayFabErrorCode.InsufficientFunds, currency + " balance " + balance + " is too low");
            }
            p.Currencies[currency] = balance + change;
            return new ModifyUserVirtualCurrencyResult { PlayFabId = p.PlayFabId, VirtualCurrency = currency, BalanceChange = change, Balance = balance + change };
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("AddUserVirtualCurrency", () => Modify(request.VirtualCurrency, request.Amount), resultCallback, errorCallback);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("SubtractUserVirtualCurrency", () => Modify(request.VirtualCurrency, -request.Amount), resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdateUserData", () =>
            {
                PlayFabTitle.Player p = Me();
                foreach (var d in request.Data)
                {
                    p.Data[d.Key] = d.Value;
                }
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdatePlayerStatistics", () =>
            {
                PlayFabTitle.Player p = Me();
                foreach (StatisticUpdate s in request.Statistics)
                {
                    p.Statistics[s.StatisticName] = s.Value;
                }
                return new UpdatePlayerStatisticsResult();
            }, resultCallback, errorCallback);
        }

        // Highest first, Position counted from 0.
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetLeaderboard", () =>
            {
                Me();
                List<PlayerLeaderboardEntry> rows = PlayFabTitle.Players
                    .Where(p => p.Statistics.ContainsKey(request.StatisticName))
                    .OrderByDescending(p => p.Statistics[request.StatisticName])
                    .Select((p, i) => new PlayerLeaderboardEntry { PlayFabId = p.PlayFabId, Position = i, StatValue = p.Statistics[request.StatisticName], Profile = new PlayerProfileModel { PlayerId = p.PlayFabId } })
                    .Skip(request.StartPosition)
                    .Take(request.MaxResultsCount ?? 10)
                    .ToList();
                return new GetLeaderboardResult { Leaderboard = rows };
            }, resultCallback, errorCallback);
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetCatalogItems", () =>
            {
                Me();
                List<CatalogItem> items = PlayFabTitle.FindCatalog(request.CatalogVersion) ?? throw new Failure(PlayFabErrorCode.CatalogNotFound, "No catalog " + request.CatalogVersion);
                return new GetCatalogItemsResult { Catalog = new List<CatalogItem>(items) };
            }, resultCallback, errorCallback);
        }

        // The title has no cloud functions.
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("ExecuteCloudScript", () =>
            {
                Me();
                return new ExecuteCloudScriptResult
                {
                    FunctionName = request.FunctionName,
                    Error = new ScriptExecutionError { Error = PlayFabErrorCode.CloudScriptNotFound.ToString(), Message = "No function named " + request.FunctionName }
                };
            }, resultCallback, errorCallback);
        }
    }
}

namespace PlayFab.Json
{
    // The SDK's JSON writer, handed on to System.Text.Json.
    public static class PlayFabSimpleJson
    {
        public static string SerializeObject(object json)
        {
            return JsonSerializer.Serialize(json);
        }
    }
}
