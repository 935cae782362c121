/*
 * Template for PlayFab writes: each public method forwards its callback to an abstract step, and a
 * subclass fills in the one step it needs.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;

public abstract class UpdateDataBase
{
    protected abstract void UpDateUserDataProcess(Action<UpdateUserDataResult> result);

    protected abstract void UpDateStatisticProcess(Action<UpdatePlayerStatisticsResult> result);

    protected abstract void UpDateCatalogItemProcess(Action<GetCatalogItemsResult> result);

    public void UpdateUserData(Action<UpdateUserDataResult> _result)
	{
        UpDateUserDataProcess(_result);
	}

    public void UpdateStatisticData(Action<UpdatePlayerStatisticsResult> _result)
	{
        UpDateStatisticProcess(_result);
	}

    /// <summary>
    /// This path carries a GetCatalogItemsResult; UpdatingCatalogData fills it with a catalog read,
    /// not a write.
    /// </summary>
    public void UpdateCatalogItemData(Action<GetCatalogItemsResult> _result)
    {
        UpDateCatalogItemProcess(_result);
    }

    public virtual void Register(Action<RegisterPlayFabUserResult> result)
    {

    }
}
