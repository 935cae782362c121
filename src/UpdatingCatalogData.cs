/*
 * Implements only the catalog step of UpdateDataBase, reading the GameConstants.CATALOG_ITEMS
 * catalog and passing the result to the caller; the user-data and statistic steps do nothing.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;


public class UpdatingCatalogData : UpdateDataBase
{


    protected override void UpDateUserDataProcess(Action<UpdateUserDataResult> result)
    {
    }

    protected override void UpDateStatisticProcess(Action<UpdatePlayerStatisticsResult> result)
    {
    }

    protected override void UpDateCatalogItemProcess(Action<GetCatalogItemsResult> result)
    {
        var request = new GetCatalogItemsRequest() { CatalogVersion = GameConstants.CATALOG_ITEMS };
        PlayFabClientAPI.GetCatalogItems(request, result, GameFunctions.OnAPIError);
    }
}
