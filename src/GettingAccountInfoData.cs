/*
 * Fetches a player's combined PlayFab info (title data, inventory, account, currencies, profile,
 * statistics, and user and read-only data) in one request. The overload with a callback queries
 * the id given to the constructor and hands the result to the caller. The parameterless overload
 * queries the id already in Database.Info and replaces Database.Info with the reply.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class GettingAccountInfoData : GetDataBase
{
    /// <summary>
    /// Null after the parameterless constructor; only the callback overload of
    /// GetAccountInfoProcess reads it.
    /// </summary>
    private string playfabId;

    public GettingAccountInfoData(string _playfabID)
    {
        playfabId = _playfabID;
    }
    public GettingAccountInfoData()
    {

    }

    protected override void GetAccountInfoProcess(Action<GetPlayerCombinedInfoResult> result)
    {
        var requestParams = new GetPlayerCombinedInfoRequestParams()
        {
            GetTitleData = true,
            GetUserInventory = true,
            GetUserAccountInfo = true,
            GetUserVirtualCurrency = true,
            GetPlayerProfile = true,
            GetPlayerStatistics = true,
            GetUserData = true,
            GetUserReadOnlyData = true
        };
        var request = new GetPlayerCombinedInfoRequest() { PlayFabId = playfabId, InfoRequestParameters = requestParams };
        PlayFabClientAPI.GetPlayerCombinedInfo(request, result, GameFunctions.OnAPIError);
    }

    protected override void GetAccountInfoProcess()
    {

        var requestParams = new GetPlayerCombinedInfoRequestParams()
        {
            GetTitleData = true,
            GetUserInventory = true,
            GetUserAccountInfo = true,
            GetUserVirtualCurrency = true,
            GetPlayerProfile = true,
            GetPlayerStatistics = true,
            GetUserData = true,
            GetUserReadOnlyData = true
        };
        // Requires Database.Info to be set by an earlier fetch, since the player id is taken from
        // it.
        var request = new GetPlayerCombinedInfoRequest() { PlayFabId = Database.Info.AccountInfo.PlayFabId, InfoRequestParameters = requestParams };
        PlayFabClientAPI.GetPlayerCombinedInfo(request, OnGotAccountInfo, GameFunctions.OnAPIError);
    }

    protected override void GetUserDataProcess(Action<GetUserDataResult> result)
	{
	}

    protected override void GetStoreDataProcess(Action<GetStoreItemsResult> result)
	{
	}


    protected override void GetCatalogDataProcess(Action<GetCatalogItemsResult> result)
	{
	}

    protected override void GetLeaderBoardProcess(Action<GetLeaderboardResult> result)
	{
	}

    private void OnGotAccountInfo(GetPlayerCombinedInfoResult result)
    {
        Debug.Log("계정 정보 변경!");
        // Replaces the whole payload, so any later read of Database.Info sees the fresh data.
        Database.Info = result.InfoResultPayload;
    }
}
