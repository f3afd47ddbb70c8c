using Xunit;

public class DLCVersionTests
{
    // DLCDownloader compares the CDN's version record with the local one through Equals,
    // and the CDN folder name comes from the version number.
    [Fact]
    public void VersionNumberGivesFolderNameAndEquality()
    {
        var remote = new DLCVersion { Version = 1203 };
        Assert.Equal("12_03", remote.dir);
        Assert.Equal("00_00", new DLCVersion().dir);
        Assert.True(remote.Equals(new DLCVersion { Version = 1203 }));
        Assert.False(remote.Equals(new DLCVersion { Version = 105 }));
        Assert.False(remote.Equals(null));
    }
}
