/*
 * Writes the Deck user-data key; the other UpdateDataBase steps have empty bodies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

public class UpdatingDeckData : UpdateDataBase
{

    protected override void UpDateUserDataProcess(Action<UpdateUserDataResult> result)
    {
        string serializeData = string.Empty;
        // The list stays empty, so the stored value is JSON of an object whose "key" holds an
        // empty array, e.g. {"key":[]}, replacing whatever Deck held before.
        var DataObject = new Dictionary<object, object>();
        var DeckList = new List<string>();
        DataObject["key"] = DeckList;
        serializeData = PlayFabSimpleJson.SerializeObject(DataObject);
        Debug.Log(serializeData);
		var data = new Dictionary<string, string>()
		{
            { GameConstants.DATA_DECK, serializeData }
		};

		var request = new UpdateUserDataRequest()
		{
			Data = data
		};
		// Errors go only to GameFunctions.OnAPIError, so the caller's callback runs on success
		// alone.
		PlayFabClientAPI.UpdateUserData(request, result, GameFunctions.OnAPIError);
    }

    protected override void UpDateCatalogItemProcess(Action<GetCatalogItemsResult> result)
    {
    }


    protected override void UpDateStatisticProcess(Action<UpdatePlayerStatisticsResult> result)
    {
    }
}
