/*
 * Fetches a PlayFab catalog; of the GetDataBase steps only GetCatalogDataProcess sends a request,
 * and the others have empty bodies.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;

public class GettingCatalogData : GetDataBase
{
    /// <summary>
    /// Catalog version name from the constructor, such as GameConstants.CATALOG_CARDS, sent
    /// unchanged in every request.
    /// </summary>
    private string catalogVersion;

    public GettingCatalogData(string _id)
    {
        catalogVersion = _id;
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
        var request = new GetCatalogItemsRequest() { CatalogVersion = catalogVersion };
        PlayFabClientAPI.GetCatalogItems(request, result, GameFunctions.OnAPIError);
    }

    protected override void GetLeaderBoardProcess(Action<GetLeaderboardResult> result)
    {
    }
}
