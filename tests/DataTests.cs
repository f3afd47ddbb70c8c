/*
 * Checks the game data after the launch download. The option, stage, tomb, daily reward and item
 * tables must hold the expected values and counts. Each stage and tomb scene's map must
 * deserialize into StageInfoData, with a start waypoint first, an end waypoint last, and monsters
 * that each have attack points and moves.
 */
using System.Collections.Generic;
using JsonFx.Json;
using RENLAVO.Table;
using Xunit;

// The downloaded tables and stage maps as the game's own loaders read them.
public class DataTests : GameTest
{
    [Fact]
    public void TablesLoadInColumnOrder()
    {
        // The tables are read only after the update prompt is confirmed and the login buttons
        // show, so this comes before any loader is asked.
        Download();
        SysCommonTableInfo option = ConfigManager.Instance.Option;
        Assert.Equal(1000, option.initialUserGold);
        Assert.Equal(5000, option.slot3OpenGold);
        Assert.Equal(1800, option.ticketRecoverySec);

        StageInfoTableInfo stage = TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance.GetInfo(20001);
        Assert.Equal("stage_1_1", stage.sceneName);
        Assert.Equal("Lobby01", stage.strLobbyPrefab);
        Assert.Equal(1001, stage.iRewItemType1);
        Assert.Equal(1, stage.iFirstArtifactSlotOn);
        Assert.Equal(1, stage.iSubQuestSlotCount);

        Assert.Equal(3, TableLoader<TombInfoTableLoader, TombInfoTableInfo>.Instance.Count);
        Assert.Equal(7, TableLoader<DailyRewardTableLoader, DailyRewardTableInfo>.Instance.Count);
        Assert.NotNull(TableLoader<ItemTableLoader, ItemTableInfo>.Instance.GetInfo(302));
    }

    // Each stage's map, read as StageManager reads it, starts the cart and ends the stage.
    [Fact]
    public void StageMapsReadIntoStageInfoData()
    {
        Download();
        var scenes = new List<string>();
        // Scene names come from both the stage and the tomb tables, so tomb maps get the same
        // waypoint and monster checks as the ordinary stages.
        foreach (StageInfoTableInfo s in TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance.ToList()) scenes.Add(s.sceneName);
        foreach (TombInfoTableInfo s in TableLoader<TombInfoTableLoader, TombInfoTableInfo>.Instance.ToList()) scenes.Add(s.sceneName);
        foreach (string scene in scenes)
        {
            StageInfoData map = JsonReader.Deserialize<StageInfoData>(DDResource.LoadStage(scene));
            Assert.Equal("StartPoint", map.WayPoints[0].tag);
            // The end point is the last entry (index Count - 1), so a map with one waypoint would
            // fail on one of these two tags.
            Assert.Equal("EndPoint", map.WayPoints[map.WayPoints.Count - 1].tag);
            Assert.NotEmpty(map.Monsters);
            Assert.All(map.Monsters, m => Assert.True(m.attackPoint > 0 && m.moveelementarray.Count > 0));
        }
    }
}
