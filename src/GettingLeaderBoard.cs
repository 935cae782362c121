/*
 * Reads a PlayFab leaderboard for one statistic; only GetLeaderBoardProcess sends a request, and
 * the other GetDataBase steps have empty bodies.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;

public class GettingLeaderBoard : GetDataBase
{
    private string statisticsName;

    public GettingLeaderBoard(string _statisticsName)
    {
        statisticsName = _statisticsName;
    }

    protected override void GetAccountInfoProcess(Action<GetPlayerCombinedInfoResult> result)
    {
    }

    protected override void GetAccountInfoProcess()
    {
    }

    protected override void GetStoreDataProcess(Action<GetStoreItemsResult> result)
    {
    }


    protected override void GetUserDataProcess(Action<GetUserDataResult> result)
    {
    }
    protected override void GetCatalogDataProcess(Action<GetCatalogItemsResult> result)
    {
    }

    protected override void GetLeaderBoardProcess(Action<GetLeaderboardResult> result)
    {
        // Always the top page: ranks from position 0, at most 100 entries, so players below the
        // hundredth place are not included.
        var request = new GetLeaderboardRequest() { StatisticName = statisticsName, StartPosition = 0, MaxResultsCount = 100 };
        PlayFabClientAPI.GetLeaderboard(request, result, GameFunctions.OnAPIError);
    }
}
