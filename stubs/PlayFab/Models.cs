// Stand-in for the PlayFab client SDK's models: only the requests, results and fields the game uses.
using System;
using System.Collections.Generic;
using PlayFab.EntityModels;

namespace PlayFab.EntityModels
{
    /// <summary>
    /// Only title_player_account here; the PlayFab SDK's EntityTypes has more kinds, such as title
    /// and master_player_account.
    /// </summary>
    public enum EntityTypes
    {
        title_player_account
    }

    public class EntityKey
    {
        public string Id;
        public EntityTypes? Type;
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithGoogleAccountRequest
    {
        public string TitleId;
        public string ServerAuthCode;
        public bool? CreateAccount;
    }

    public class EntityTokenResponse
    {
        public EntityKey Entity;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
        public EntityTokenResponse EntityToken;
    }

    public class RegisterPlayFabUserResult
    {
    }

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetTitleData;
        public bool GetUserInventory;
        public bool GetUserAccountInfo;
        public bool GetUserVirtualCurrency;
        public bool GetPlayerProfile;
        public bool GetPlayerStatistics;
        public bool GetUserData;
        public bool GetUserReadOnlyData;
    }

    public class GetPlayerCombinedInfoRequest
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
    }

    public class PlayerProfileModel
    {
        public string PlayerId;
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class ItemInstance
    {
        public string ItemId;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
        public Dictionary<string, int> UserVirtualCurrency;
        public PlayerProfileModel PlayerProfile;
        public List<StatisticValue> PlayerStatistics;
        public Dictionary<string, UserDataRecord> UserData;
        public Dictionary<string, string> TitleData;
        public List<ItemInstance> UserInventory;
    }

    public class GetPlayerCombinedInfoResult
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetUserDataResult
    {
    }

    public class GetStoreItemsResult
    {
    }

    public class AddUserVirtualCurrencyRequest
    {
        public int Amount;
        public string VirtualCurrency;
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public int Amount;
        public string VirtualCurrency;
    }

    public class ModifyUserVirtualCurrencyResult
    {
        public string PlayFabId;
        public string VirtualCurrency;
        public int BalanceChange;
        public int Balance;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public int Position;
        public int StatValue;
        public PlayerProfileModel Profile;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetCatalogItemsRequest
    {
        public string CatalogVersion;
    }

    public class CatalogItem
    {
        public string ItemId;
        public string ItemClass;
        public string DisplayName;
        public string CustomData;
    }

    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog;
    }

    public enum CloudScriptRevisionOption
    {
        /// <summary>
        /// Only Live here; the PlayFab SDK also has Latest and Specific.
        /// </summary>
        Live
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
        public CloudScriptRevisionOption? RevisionSelection;
    }

    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
    }

    public class ExecuteCloudScriptResult
    {
        public string FunctionName;
        public ScriptExecutionError Error;
    }
}
