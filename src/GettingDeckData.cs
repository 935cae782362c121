/*
 * A GetDataBase subclass whose every override has an empty body, so each step returns without
 * sending a request or invoking its callback.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;

public class GettingDeckData : GetDataBase
{

    protected override void GetAccountInfoProcess(Action<GetPlayerCombinedInfoResult> result)
	{
	}

	protected override void GetAccountInfoProcess()
	{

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
}
