/*
 * Holds PlayFab combined info for one player. SetUser requests every section except read-only user
 * data. The reply payload is stored in rawInfo when it arrives, so rawInfo keeps its previous
 * value, null at first, until then.
 */
using PlayFab.ClientModels;
using UnityEngine;

public class UserInfo : SingletoneBase<UserInfo> {

    public Inventory inventory;

    public GetPlayerCombinedInfoResultPayload rawInfo {
        get; private set;
    }

    /// get Info
    public void SetUser(string playfabId)
    {
        PlayerSearch playerSearch = new PlayerSearch(
titleData: true,
userInventory: true,
accountInfo: true,
virtualCurrency: true,
playerProfile: true,
playerStatistics: true,
userData: true,
userReadOnlyData: false);

        playerSearch.Search(playfabId, (GetPlayerCombinedInfoResult result) =>
        {
            rawInfo= result.InfoResultPayload;
        });

    }
  
}

public class Inventory
{
    
}
