/*
 * Drives the game from launch to town through the shared GameTest helpers: the patch prompt and
 * download, guest login, and nickname registration. Each test checks both the rendered screen text
 * and what the server record or the data directory holds afterwards.
 */
using System.IO;
using System.Linq;
using RENLAVO.Language;
using Xunit;

// Launch and patch download, guest login to the town, nickname registration.
public class StartJobTests : GameTest
{
    [Fact]
    public void LaunchAndPatchDownload()
    {
        Until("UpdateConfirm/confirmBtn [button]");
        DLCVersion offered = DLCBuilder.ReadFromJson<DLCVersion>(Path.Combine(data, "version"));
        Assert.Contains("labelVersion: v 1.1.0 " + server.Gateway.CdnVersion(), player.ScreenText());
        // The size is the offered files' byte sizes summed and shown in megabytes; for example,
        // two files of 1048576 bytes give 2, formatted by COM_UPDATE.
        Assert.Contains("UpdateConfirm/UpdateSize: " + string.Format(TextLoader.GetText("COM_UPDATE"), offered.files.Sum(f => f.size) / 1024f / 1024f), player.ScreenText());

        player.Click("UpdateConfirm/confirmBtn");
        Until("guestLoginBtn [button]");
        Assert.NotEmpty(offered.files);
        foreach (DLCFile file in offered.files)
            Assert.Equal(file.size, new FileInfo(Path.Combine(data, file.name)).Length);
        // The version read back from the log file must equal the one that was offered.
        Assert.True(offered.Equals(DLCBuilder.ReadFromJson<DLCVersion>(Path.Combine(data, "log"))));
    }

    [Fact]
    public void GuestLoginReachesTown()
    {
        ReachTown();
    }

    [Fact]
    public void NicknameChecks()
    {
        GuestLogin();
        // The record's nickname must stay empty after this name is refused; only the second, valid
        // name is stored.
        player.Type("UINickName_Popup/input", "ab c");
        player.Click("UINickName_Popup/button");
        player.RunFor(0.5f);
        Assert.Contains("UINickName_ArletPopUp/labelBody: " + TextLoader.GetText("NICKNAME_POPUP02"), player.ScreenText());
        Assert.DoesNotContain("UICommonPopUp", player.ScreenText());
        Assert.Equal(string.Empty, server.Record.Nickname);

        player.Click("UINickName_ArletPopUp/closeButton");
        RegisterNickname("Trader7");
        Assert.Equal("Trader7", server.Record.Nickname);
    }
}
