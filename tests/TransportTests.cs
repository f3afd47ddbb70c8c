/*
 * Checks that NetCrypt's packet frame, which is Base64 text from AES, and its file frame, from
 * RC4, each decrypt back to their input once a key is made, and that one flipped bit makes
 * decryption fail.
 */
using System.Text;
using Xunit;

// NetCrypt frames every packet and downloaded file with the key made on the device.
public class TransportTests
{
    [Fact]
    public void PacketFrameRoundTripsAndRejectsTampering()
    {
        NetCrypt.MakeKey();
        string json = "{\"apiName\":\"Login\",\"nickname\":\"상인\"}";
        string frame = Encoding.UTF8.GetString(NetCrypt.EncryptAesWithSha1(Encoding.UTF8.GetBytes(json)));
        Assert.Equal(json, NetCrypt.DecryptAesWithSha1(frame));

        byte[] raw = System.Convert.FromBase64String(frame);
        // Flips the lowest bit of the last byte; decryption then yields an empty string rather
        // than throwing.
        raw[raw.Length - 1] ^= 1;
        Assert.Equal(string.Empty, NetCrypt.DecryptAesWithSha1(System.Convert.ToBase64String(raw)));
    }

    [Fact]
    public void FileFrameRoundTripsAndRejectsTampering()
    {
        NetCrypt.MakeKey();
        byte[] table = Encoding.UTF8.GetBytes("3,1000,99999999");
        byte[] framed = NetCrypt.EncryptRC4WithSha1(table);
        Assert.Equal(table, NetCrypt.DecryptRC4WithSha1(framed));
        // A flipped bit in the first byte makes the file decrypt return null.
        framed[0] ^= 1;
        Assert.Null(NetCrypt.DecryptRC4WithSha1(framed));
    }
}
