/*
 * Encrypts and decrypts network payloads with a key derived from the app's Android signing
 * certificate. MakeKey must run first, because it sets the static key that every other method
 * reads. The AES pair appends a SHA-1 of the plaintext to the ciphertext and Base64-encodes the
 * result. Decryption splits off those 20 bytes and rejects the body if the hash differs. The RC4
 * pair uses the same cipher-then-hash layout on raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Text;

using SysEncoding = System.Text.Encoding;
using System.Security.Cryptography;
using UnityEngine;

using Buffer = System.Buffer;
using Encoding = System.Text.Encoding;

public class NetCrypt
{
	/// <summary>
	/// Holds 16 uppercase hex characters once MakeKey runs, used as 16 UTF-8 bytes, so AES runs
	/// with a 128-bit key.
	/// </summary>
	static string key = string.Empty;
	public static void MakeKey()
	{
		byte[] bytes = SysEncoding.UTF8.GetBytes("SIGNATURE_SALT_PLACEHOLDER");

		// Works only on Android, through Unity's Java bridge to the current activity.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject packageName = currentActivity.Call<AndroidJavaObject>("getPackageName");
		AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 64); // 64 == PackageManager.GET_SIGNATURES

		AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
		byte[] signatureBytes = signatures[0].Call<byte[]>("toByteArray");

		byte[] result = new byte[signatureBytes.Length + bytes.Length];

		signatureBytes.CopyTo(result, 0);
		bytes.CopyTo(result, signatureBytes.Length);

		SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
		byte[] shaResult = sha1.ComputeHash(result);

		// SHA-1 gives 20 bytes, which is 40 hex characters; keeping the first 16 characters means
		// the key covers the first 8 hash bytes.
		key = BitConverter.ToString(shaResult).Replace("-", string.Empty).Substring(0, 16).ToUpper();
	}
	
	public static byte[] EncryptAesWithSha1(byte[] data)
	{
		DDDebug.Log("EncryptAesWithSha1");
        var myAlgorithm = new RijndaelManaged();

        myAlgorithm.KeySize = key.Length * 8;
        myAlgorithm.BlockSize = 128;
        myAlgorithm.Mode = CipherMode.CBC;
        myAlgorithm.Padding = PaddingMode.PKCS7;

        myAlgorithm.Key = SysEncoding.UTF8.GetBytes(key);
        // IV of zero bytes, the same as in DecryptAesWithSha1; both sides must agree for replies
        // to decrypt.
        myAlgorithm.IV = new byte[myAlgorithm.BlockSize / 8];
        Array.Clear(myAlgorithm.IV, 0, myAlgorithm.IV.Length);
		
		var decryptor = myAlgorithm.CreateEncryptor();

		byte[] encryptData = decryptor.TransformFinalBlock(data, 0, data.Length);


        {
            var sha1 = new SHA1CryptoServiceProvider();
            // Output layout: the ciphertext, then the 20-byte SHA-1 of the plaintext, all
            // Base64-encoded and returned as UTF-8 bytes.
            var response = SysEncoding.UTF8.GetBytes(System.Convert.ToBase64String(encryptData.Concat(sha1.ComputeHash(data)).ToArray()));
            return response;
        }
    }

    public static string DecryptAesWithSha1(string cipher)
	{
		DDDebug.Log("DecryptAesWithSha1");

		byte[] src = System.Convert.FromBase64String(cipher);
		
		var myAlgorithm = new RijndaelManaged();
		
		myAlgorithm.KeySize = key.Length * 8;
		myAlgorithm.BlockSize = 128;
		myAlgorithm.Mode = CipherMode.CBC;
		myAlgorithm.Padding = PaddingMode.PKCS7;

        myAlgorithm.Key = System.Text.Encoding.UTF8.GetBytes(key);
        myAlgorithm.IV = new byte[myAlgorithm.BlockSize / 8];
        Array.Clear(myAlgorithm.IV, 0, myAlgorithm.IV.Length);
		
		var decryptor = myAlgorithm.CreateDecryptor();
		
		// The last 20 bytes are the hash, not ciphertext; input shorter than that throws.
		byte[] encryptData = decryptor.TransformFinalBlock(src, 0, src.Length - 20);
		byte[] sha1bytes = new byte[20];
		
		Array.Copy(src, src.Length - 20, sha1bytes, 0, 20);
		
		SHA1 sha1 = new SHA1CryptoServiceProvider();
		var cmp = sha1.ComputeHash(encryptData);
		
		// On a hash mismatch the method returns an empty string instead of throwing.
		if (!sha1bytes.SequenceEqual(cmp))
		{
			//http fail
			return string.Empty;
		}
		
		return System.Text.Encoding.UTF8.GetString(encryptData);
	}
	
	
//-------------------------
	static void Swap(byte[] s, int i, int j)
	{
		byte t = s[i];
		s[i] = s[j];
		s[j] = t;
	}

    public static byte[] CryptRC4(byte[] inputData)
	{
		// Key scheduling: the key bytes repeat to cover all 256 steps that permute the state.
		byte[] st = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
		byte[] k = Encoding.UTF8.GetBytes(key);

		for (int i = 0, j = 0; i < 256; i++)
		{
			j = ((j + k[i % (k.Length)] + st[i]) & 255);
			Swap(st, i, j);
		}

		int si = 0, sj = 0;

		// Each output byte advances the shared state, and ToArray runs the lambda in order, so the
		// same call both encrypts and decrypts.
		return inputData.Select(b =>
			{
				si = (++si) & 255;
				sj = (sj + st[si])&255;
				Swap(st, si, sj);

				return (byte)(b ^ st[(st[si] + st[sj])&255]);
			})
			.ToArray();
	}

	public static byte[] DecryptRC4WithSha1(byte[] inputData)
	{
		byte[] bytesSha = new byte[20];
		// Expects the layout that EncryptRC4WithSha1 produces, data followed by 20 hash bytes;
		// returns null on a mismatch.
		Array.Copy(inputData, inputData.Length - 20, bytesSha, 0, 20);

		byte[] bytesData = new byte[inputData.Length-20];
		Array.Copy(inputData, 0, bytesData, 0, inputData.Length - 20);
		
		byte[] body = CryptRC4(bytesData);
		SHA1 sha1 = new SHA1CryptoServiceProvider();

		byte[] shaResult = sha1.ComputeHash(body);

		
		if (!bytesSha.SequenceEqual(shaResult))
		{
			return null;
		}

		return body;
	}
	public static byte[] EncryptRC4WithSha1(byte[] inputData)
	{
		SHA1 sha1 = new SHA1CryptoServiceProvider();

		return CryptRC4(inputData).Concat(sha1.ComputeHash(inputData)).ToArray();
	}
}
