/*
 * Sends one player statistic update, the HighScore value given to the constructor; the user-data
 * and catalog steps of UpdateDataBase have empty bodies.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

public class UpdatingStatisticsData : UpdateDataBase
{
    int set_HighScore;

    public UpdatingStatisticsData(int _highScore)
    {
        set_HighScore = _highScore;
    }

    protected override void UpDateUserDataProcess(Action<UpdateUserDataResult> result)
	{
	}

    protected override void UpDateStatisticProcess(Action<UpdatePlayerStatisticsResult> result)
    {
        var statisticUpdates = new List<StatisticUpdate>();
        // The value is sent as given; the constructor's int is not compared here with any stored
        // score.
        var updateHighScore = new StatisticUpdate() { StatisticName = GameConstants.STAT_HIGHSCORES, Value = set_HighScore };
        statisticUpdates.Add(updateHighScore);

        var request = new UpdatePlayerStatisticsRequest()
        {
            Statistics = statisticUpdates
        };

        PlayFabClientAPI.UpdatePlayerStatistics(request, result, GameFunctions.OnAPIError);
    }

    protected override void UpDateCatalogItemProcess(Action<GetCatalogItemsResult> result)
    {
    }
}
