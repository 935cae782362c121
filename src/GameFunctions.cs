/*
 * Static helpers for menus and PlayFab catalogs: CreateCard turns a catalog item into CardStats by
 * reading values at fixed positions of its custom data through GetCatalogCustomData, and
 * OnAPIError is the shared failure callback for the PlayFab requests.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using System.Linq.Expressions;

public static class GameFunctions
{
	/// <summary>
	/// Activates only menus[id] and deactivates the rest; an id outside 0..Length-1 leaves every
	/// menu inactive.
	/// </summary>
	public static void ChangeMenu(GameObject[] menus, int id)
	{

		for (int i = 0; i < menus.Length; i++)
		{
			if (i == id)
			{
				menus[i].SetActive(true);
			}
			else
			{
				menus[i].SetActive(false);
			}
		}
	}

    public static int SetSoldierKinds()
    {
        int soldierKinds = 0;

        return soldierKinds;
    }

    /// <summary>
    /// Any missing field yields "ERROR", which int.Parse or float.Parse rejects with a
    /// FormatException, so a malformed item throws instead of producing a partial card.
    /// </summary>
    public static CardStats CreateCard(CatalogItem item, int i)
    {
        return new CardStats()
        {
            Index = int.Parse(GetCatalogCustomData(GameConstants.ITEM_INDEX, item)),
            Name = GetCatalogCustomData(GameConstants.ITEM_NAME, item),
            Price = int.Parse(GetCatalogCustomData(GameConstants.ITEM_PRICE, item)),
            Speed = int.Parse(GetCatalogCustomData(GameConstants.ITEM_SPEED, item)),
            Cooler = int.Parse(GetCatalogCustomData(GameConstants.ITEM_COOLER, item)),
            OverClock = int.Parse(GetCatalogCustomData(GameConstants.ITEM_OVERCLOCK, item)),
            CoinCount = int.Parse(GetCatalogCustomData(GameConstants.ITEM_COINCOUNT, item)),
            ScoreCount = float.Parse(GetCatalogCustomData(GameConstants.ITEM_SCORECOUNT, item)),
            HeatSpeed = int.Parse(GetCatalogCustomData(GameConstants.ITEM_HEATSPEED, item))
        };
    }

	public static string GetCatalogCustomData(int i, CatalogItem item)
	{
        // Strips the outer braces and splits on every ',' and ':', so {"Speed":"4"} puts the
        // quoted "Speed" at 0 and the quoted "4" at 1; a null CustomData throws on Trim.
        string charTxt = item.CustomData.Trim();
		charTxt = charTxt.TrimStart('{');
		charTxt = charTxt.TrimEnd('}');

		string[] charData = charTxt.Split(',', ':');

		for (int j = 0; j < charData.Length; j++)
		{
            if (i == j)
			{
                charData[j] = charData[j].Trim();
                charData[j] = charData[j].TrimStart('"');
                charData[j] = charData[j].TrimEnd('"');
                charData[j] = charData[j].Trim();

                return charData[j];
            }
		}
		// Reached when i is negative or past the last piece.
		Debug.Log(string.Format("GetCatalogCustomData - could not find ID : {0} in {1}", i, item.DisplayName));
        return "ERROR";
    }

    /// <summary>
    /// Only the last ','- or ':'-separated piece survives the loop, split on '/': "a:b/c" returns
    /// {"b","c"}, and an empty string returns one empty string.
    /// </summary>
    public static string[] GetCatalogCustomSoldierData(string soldierList)
    {
        string charTxt = soldierList;
        charTxt = charTxt.TrimStart('"');
        charTxt = charTxt.TrimEnd('"');

        string[] charData = charTxt.Split(',', ':');

        string[] soldierSplits = { string.Empty };

        for (int i = 0; i < charData.Length; i++)
        {
            soldierSplits = charData[i].Split('/');
        }
        return soldierSplits;
    }
	// ===============================================================================
	// PlayFab Error Handling
	// ===============================================================================
	public static void OnAPIError(PlayFab.PlayFabError error)
	{
		Debug.LogError(error);
	}
}
