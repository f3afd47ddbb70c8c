/*
 * Reads and writes JSON-serialized objects at a file path as UTF-8, and hashes a stream to an MD5
 * hex string. A failed read falls back to a newly constructed object, and a failed write is only
 * logged.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using JsonFx.Json;

/// <summary>
/// DLCBuilder 에 정의된 상수 / 변수는 서버와 동일하게 일치시켜야함
/// </summary>
public class DLCBuilder
{
    public static string fileName = "version";

    public static T ReadFromJson<T>(string path) where T : new()
    {
        try
        {
            FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, Encoding.UTF8);
            T rt = JsonReader.Deserialize<T>(sr.ReadToEnd());
            sr.Close();
            fs.Close();
            return rt;
        }
        catch
        {
            // Any exception while opening, reading or parsing ends up here and returns a fresh T,
            // so callers never see a read error.
            return new T();
        }
    }

    public static void WriteToJson(string path, object version)
    {
        string json = JsonWriter.Serialize(version);
        try
        {
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
            sw.Write(json);
            sw.Flush();
            sw.Close();
            fs.Close();
        }
        catch (Exception e)
        {
            DDDebug.Log(e);
        }
    }

    private static string GetMD5Hash(Stream stream)
    {
        byte[] hashbytes = MD5.Create().ComputeHash(stream);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashbytes.Length; i++)
        {
            // X2 gives two uppercase hex digits per byte, so a 16-byte MD5 digest becomes a
            // 32-character string.
            sb.Append(hashbytes[i].ToString("X2"));
        }
        return sb.ToString();
    }
}
