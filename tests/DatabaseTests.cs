using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DatabaseTests
{
    private const string Scout = "{\"Index\":\"0\",\"Name\":\"Scout\",\"Price\":\"500\",\"Speed\":\"3\",\"Cooler\":\"2\",\"OverClock\":\"4\",\"CoinCount\":\"1\",\"ScoreCount\":\"0.5\",\"HeatSpeed\":\"5\",\"Prefab\":\"Ship0\"}";
    private const string Racer = "{\"Index\":\"1\",\"Name\":\"Racer\",\"Price\":\"3000\",\"Speed\":\"8\",\"Cooler\":\"1\",\"OverClock\":\"6\",\"CoinCount\":\"3\",\"ScoreCount\":\"1.5\",\"HeatSpeed\":\"9\",\"Prefab\":\"Ship1\"}";

    // Database's statics read the instance, as the Loading scene's Database sets it.
    private static void NewDatabase(Dictionary<string, UserDataRecord> userData, params string[] customData)
    {
        Database.Instance = new GameObject("Database").AddComponent<Database>();
        Database.Info = new GetPlayerCombinedInfoResultPayload { UserData = userData };
        for (int i = 0; i < customData.Length; i++)
        {
            Database.CatalogCards.Add(new CatalogItem { ItemId = "card" + i, ItemClass = "Card", DisplayName = "card" + i, CustomData = customData[i] });
        }
    }

    [Fact]
    public void SetCardData_BuildsEachCardFromItsCustomData_AndReadsTheSavedCardIndex()
    {
        NewDatabase(new Dictionary<string, UserDataRecord> { ["CardIndex"] = new UserDataRecord { Value = "1" } }, Scout, Racer);

        Database.SetCardData();

        Assert.Equal(2, Database.Cards.Count);
        CardStats racer = Database.Cards[1];
        Assert.Equal((1, "Racer", 3000, 8, 1, 6, 3, 1.5f, 9),
            (racer.Index, racer.Name, racer.Price, racer.Speed, racer.Cooler, racer.OverClock, racer.CoinCount, racer.ScoreCount, racer.HeatSpeed));
        Assert.Equal("Scout", Database.Cards[0].Name);
        Assert.Equal(1, Database.CardIndex);
    }

    [Fact]
    public void SetCardData_WithoutASavedCardIndex_KeepsTheCurrentOne()
    {
        NewDatabase(new Dictionary<string, UserDataRecord>(), Scout);
        Database.CardIndex = 2;

        Database.SetCardData();

        Assert.Equal(2, Database.CardIndex);
    }

    [Fact]
    public void CreateCard_FailsWhenTheCustomDataLacksAField()
    {
        var item = new CatalogItem { ItemId = "broken", DisplayName = "broken", CustomData = "{\"Index\":\"0\",\"Name\":\"Broken\"}" };

        Assert.Throws<FormatException>(() => GameFunctions.CreateCard(item, 0));
    }

    [Fact]
    public void SetLeaderBoardData_ShowsEachRowWithItsPositionCountedFromOne()
    {
        NewDatabase(new Dictionary<string, UserDataRecord>());
        Database.LeaderBoardEntry = new List<PlayerLeaderboardEntry>
        {
            new PlayerLeaderboardEntry { Position = 0, StatValue = 900, Profile = new PlayerProfileModel { PlayerId = "AAA" } },
            new PlayerLeaderboardEntry { Position = 1, StatValue = 40, Profile = new PlayerProfileModel { PlayerId = "BBB" } }
        };

        Database.SetLeaderBoardData();

        Assert.Equal(new[] { ("AAA", "900", "1"), ("BBB", "40", "2") },
            Database.LeaderBoard.ConvertAll(row => (row.ID, row.Score, row.Position)));
    }

    [Fact]
    public void DeckAndSoldierUpdaters_WriteTheirListAsJson()
    {
        Play.MainScreen();
        new UpdatingDeckData().UpdateUserData(null);
        new UpdatingSoldierData().UpdateUserData(null);

        Assert.Equal(("{\"key\":[]}", "{\"key\":[]}"), (Play.Server.Data["Deck"], Play.Server.Data["Soldier"]));
    }
}
