/*
 * Builds PlayFab GetPlayerCombinedInfo requests. The constructor fixes which eight sections to ask
 * for, all of them by default. Search copies those flags into the request for the given player ID.
 * The reply comes back asynchronously: success goes to the caller's callback and errors go to
 * GameFunctions.OnAPIError. The flags cannot be changed after construction, so every search from
 * one instance asks for the same sections.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;

public class PlayerSearch {
    private bool isGetTitleData;
    private bool isGetUserInventory;
    private bool isGetUserAccountInfo;
    private bool isGetUserVirtualCurrency;
    private bool isGetPlayerProfile;
    private bool isGetPlayerStatistics;
    private bool isGetUserData;
    private bool isGetUserReadOnlyData;

    public PlayerSearch(
        bool titleData = true,
        bool userInventory = true,
        bool accountInfo = true,
        bool virtualCurrency = true,
        bool playerProfile = true,
        bool playerStatistics = true,
        bool userData = true,
        bool userReadOnlyData = true
        ) {
        isGetTitleData = titleData;
        isGetUserInventory = userInventory;
        isGetUserAccountInfo = accountInfo;
        isGetUserVirtualCurrency = virtualCurrency;
        isGetPlayerProfile = playerProfile;
        isGetPlayerStatistics = playerStatistics;
        isGetUserData = userData;
        isGetUserReadOnlyData = userReadOnlyData;
    }

    /// <summary>
    /// Returns at once; result runs later, only on success, with the sections chosen at
    /// construction.
    /// </summary>
    public void Search(string playfabId, Action<GetPlayerCombinedInfoResult> result) {
        var parameter = new GetPlayerCombinedInfoRequestParams() {
            GetTitleData = isGetTitleData,
            GetUserInventory = isGetUserInventory,
            GetUserAccountInfo = isGetUserAccountInfo,
            GetUserVirtualCurrency = isGetUserVirtualCurrency,
            GetPlayerProfile = isGetPlayerProfile,
            GetPlayerStatistics = isGetPlayerStatistics,
            GetUserData = isGetUserData,
            GetUserReadOnlyData = isGetUserReadOnlyData
        };

        var request = new GetPlayerCombinedInfoRequest() {
            PlayFabId = playfabId,
            InfoRequestParameters = parameter
        };

        PlayFabClientAPI.GetPlayerCombinedInfo(request, result, GameFunctions.OnAPIError);
    }


}
