using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

// The automated test loop: started with the test-loop intent, the app patches, fakes its
// player, goes to town, plays stage 20001 by itself and ends the scenario (the app quits).
public class TestLoopJobTests : GameTest
{
    const string TestLoopIntent = "com.google.intent.action.TEST_LOOP";

    // A new run of the app with the test-loop intent; the intent is the normal one again after it.
    void RunTestLoop(Action loop)
    {
        string intent = Environment.GetEnvironmentVariable("STANDIN_INTENT_ACTION");
        Environment.SetEnvironmentVariable("STANDIN_INTENT_ACTION", TestLoopIntent);
        try
        {
            StandInPlayer.Reset();
            player.Open("TitleScene");
            loop();
        }
        finally
        {
            Environment.SetEnvironmentVariable("STANDIN_INTENT_ACTION", intent);
        }
    }

    bool InTestLoopTown()
    {
        return player.RunUntil(() => player.SceneName == "TownScene" && Shows("UITown/userNameLabel: DDTestLoop"), 60f);
    }

    [Fact]
    public void TestLoopRunsToItsEnd()
    {
        RunTestLoop(() =>
        {
            // No prompt and no login: the patch downloads by itself and the town shows the fake player.
            Assert.True(InTestLoopTown(), player.ScreenText());
            Assert.True(File.Exists(Path.Combine(data, "log")));
            Assert.Contains("UITown/btnTestLoop [button]", player.ScreenText());

            // After 3 s stage 20001, without its pause button; the cart runs to the end by itself.
            Assert.True(player.RunUntil(() => player.SceneName == "Dungeon", 10f), player.SceneName);
            Assert.DoesNotContain("buttonPause", player.ScreenText());
            Until("UISummaryPopUp/btnTestLoop [button]");
            string result = player.ScreenText();
            Assert.Contains("UISummaryPopUp/labelSuccess: 1.", result);
            Assert.Contains("UISummaryPopUp/m_LableMessage: 10", result);
            Assert.DoesNotContain("UISummaryPopUp#2", result);

            // A second later the result popup ends the scenario.
            player.RunFor(2f);
            Assert.True(StandInHost.QuitRequested);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<SummaryPopUpControl>());
        });

        // The server kept its one player as it was: a client that never logged in has no record.
        Assert.Equal(string.Empty, server.Record.Nickname);
        Assert.Empty(server.Record.SubQuests);
        Assert.True(server.Record.Slots[0].Locked);
        Assert.Equal(0, server.Record.Stages.Sum(s => s.ClearCount));
    }

    // A device that already has this patch: the loop checks the version and goes to the town
    // without downloading again.
    [Fact]
    public void PatchedDeviceGoesStraightToTown()
    {
        Download();
        Func<DateTime> patched = () => DLCBuilder.ReadFromJson<DLCVersion>(Path.Combine(data, "version")).files
            .Max(f => File.GetLastWriteTimeUtc(Path.Combine(data, f.name)));
        DateTime before = patched();
        RunTestLoop(() =>
        {
            Assert.True(InTestLoopTown(), player.ScreenText());
            Assert.Equal(before, patched());
        });
    }
}
