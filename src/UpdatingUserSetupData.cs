/*
 * Writes six player settings to PlayFab user data in one request: card index, price, price target,
 * tutorial step, and the BGM and SFX values, all passed as strings to the constructor.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

public class UpdatingUserSetupData : UpdateDataBase
{
    string cardIndex;
    string price;
    string priceTarget;
    string tutorial;
    string onBGM;
    string onSFX;

    /// <summary>
    /// Argument order matches the DATA_* keys set below; swapping two of these strings still
    /// compiles but stores each value under the wrong key.
    /// </summary>
    public UpdatingUserSetupData(string _cardIndex, string _price, string _priceTarget, string _tutorial, string _onBGM, string _onSFX)
    {
        cardIndex = _cardIndex;
        price = _price;
        priceTarget = _priceTarget;
        tutorial = _tutorial;
        onBGM = _onBGM;
        onSFX = _onSFX;
    }

    protected override void UpDateUserDataProcess(Action<UpdateUserDataResult> result)
	{
        // Every key is sent each time, so a caller changing one setting must pass the current
        // values of the other five.
        var data = new Dictionary<string,string>()
		{
            { GameConstants.DATA_CARDINDEX, cardIndex },
            { GameConstants.DATA_PRICE, price },
            { GameConstants.DATA_PRICETARGET, priceTarget },
            { GameConstants.DATA_TUTORIAL, tutorial },
            { GameConstants.DATA_BGM, onBGM },
            { GameConstants.DATA_SFX, onSFX }
        };

        var request = new UpdateUserDataRequest()
		{
            Data = data
		};
        PlayFabClientAPI.UpdateUserData(request, result, GameFunctions.OnAPIError);
	}

    protected override void UpDateStatisticProcess(Action<UpdatePlayerStatisticsResult> result)
	{
	}

    protected override void UpDateCatalogItemProcess(Action<GetCatalogItemsResult> result)
    {
    }
}
