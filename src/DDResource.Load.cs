/*
 * Loads game assets either from asset bundles under persistentDataPath + prefix or from Resources,
 * caching the results in static dictionaries so that each bundle or resource is opened once per
 * key. Load, LoadHeroTexture and LoadSound share bundlePool, keyed by bundle name.
 * Load(bundleName, fileName) and LoadMap share dictionaryPool, which maps a bundle to all of its
 * assets by asset name. LoadTable and LoadStage decrypt text files and strip a UTF-8 byte order
 * mark. LoadHiveProfileImage downloads an image once and later reads it from a local file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JsonFx.Json;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public partial class DDResource :  MonoBehaviour {
	
	/// <summary>
	/// Bundle name to (asset name to asset); filled by Load(bundleName, fileName) and LoadAsset,
	/// emptied per bundle by UnLoadAsset.
	/// </summary>
	public static Dictionary<string, Dictionary<string, UnityEngine.Object>> dictionaryPool = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
	/// <summary>
	/// Only checked by LoadAssetAsync before it loads; nothing in this file adds to it.
	/// </summary>
	public static Dictionary<string, Dictionary<string, UnityEngine.ResourceRequest>> requestDictionaryPool = new Dictionary<string, Dictionary<string, UnityEngine.ResourceRequest>>();
	
	/// <summary>
	/// Opened AssetBundle objects keyed by bundle name, stored as UnityEngine.Object and cast back
	/// to AssetBundle when read.
	/// </summary>
	public static Dictionary<string, UnityEngine.Object> bundlePool = new Dictionary<string, UnityEngine.Object>();
	public static Dictionary<string, UnityEngine.Object> texturePool = new Dictionary<string, UnityEngine.Object>();
	public static Dictionary<string, UnityEngine.Object> scenePrefabPool = new Dictionary<string, UnityEngine.Object>();

	public static Dictionary<string, UnityEngine.Object> soundPool = new Dictionary<string, UnityEngine.Object>();
	
	/// <summary>
	/// Folder under persistentDataPath that every bundle read by Load, LoadHeroTexture and
	/// LoadSound comes from.
	/// </summary>
	static string prefix = "/android";
	
	public static UnityEngine.Object Load(string fileName, Type type = null, bool isBundle = false){
		if(type == null){
			type = typeof(UnityEngine.Object);
		}
		
		if(isBundle)
		{
			// The path is lowercased and split on either slash: "Prefabs/Hero/Sword" gives bundle
			// "hero" and asset "sword", so it needs at least three segments.
			string[] split = fileName.ToLower().Split('/','\\');
			
			if(!bundlePool.ContainsKey(split[1])){
				bundlePool.Add(split[1],UnityEngine.AssetBundle.LoadFromFile(UnityEngine.Application.persistentDataPath + prefix + "/" + split[1]));
			}
			string assetName = split[2];
			
			return ((UnityEngine.AssetBundle)bundlePool[split[1]]).LoadAsset(assetName);
		}
		
		// Resources are cached by file name alone, so two paths ending in the same name return
		// whichever was loaded first; a null result is cached too.
		string key = Path.GetFileName(fileName);
		
		if(!resourcePool.ContainsKey(key)){
			resourcePool.Add(key,UnityEngine.Resources.Load(fileName,type));
			DDDebug.Log("Resources : " + resourcePool[key]);
		}

		return resourcePool[key];
	}

	
	public static UnityEngine.Object Load(string bundleName, string fileName, Type type = null){
		if(type == null){
			type = typeof(UnityEngine.Object);
		}
		
		// On first use the whole bundle is loaded and indexed by asset name, and the first asset
		// wins when names repeat; the pool key is bundleName as passed, while the file name is
		// lowercased.
		if(!dictionaryPool.ContainsKey(bundleName)){
			
			Dictionary<string,UnityEngine.Object> assetDictionary = new Dictionary<string,UnityEngine.Object>();
			
			
			UnityEngine.Object[] loadedAssets = UnityEngine.AssetBundle.LoadFromFile(UnityEngine.Application.persistentDataPath + prefix + "/" + bundleName.ToLower()).LoadAllAssets();
			
			for(int i = 0 ; i < loadedAssets.Count() ; i++){
				if(!assetDictionary.ContainsKey(loadedAssets[i].name)){
					assetDictionary.Add(loadedAssets[i].name,loadedAssets[i]);
				}
			}
			dictionaryPool.Add(bundleName,assetDictionary);
		}
		
	
		string key = Path.GetFileName(fileName);
		// Throws KeyNotFoundException when the bundle has no asset with this file name.
		return dictionaryPool[bundleName][key];
	}

	
	/// <summary>
	/// Runs as a coroutine; the cache file is named after the last segment of the URL and stored in
	/// persistentDataPath.
	/// </summary>
	public static IEnumerator LoadHiveProfileImage(string imageUrl, UITexture textureToApply = null)
	{
		DDDebug.Log("LoadHiveProfileImage : " + imageUrl);
		string filename = imageUrl.Split(new char[] {'/','\\'}).Last();
		
		string path = Path.Combine(Application.persistentDataPath, filename);
		
		FileInfo f = new FileInfo(path);

		if(f.Exists) 
		{
			DDDebug.Log("exist : " + path );
			byte[] data = File.ReadAllBytes(path);
			// The 2x2 size is only a placeholder, because LoadImage resizes the texture to the
			// decoded image.
			Texture2D tex = new Texture2D(2, 2);
			tex.LoadImage(data);

			if(textureToApply != null)
				textureToApply.mainTexture = tex;
		}
		else
		{
			DDDebug.Log("not exist : " + path );
			WWW www = new WWW(imageUrl);
			yield return www;

			if(!string.IsNullOrEmpty(www.error)) {
				DDDebug.Log(www.error);
				yield break;
			}

			if(textureToApply != null)
				textureToApply.mainTexture = www.texture;
			
			// The downloaded texture is saved as PNG, and the next call reads that file instead of
			// the network; a failed write is only logged.
			byte[] bytes = www.texture.EncodeToPNG();

			try {
				File.WriteAllBytes(path, bytes);
			} 
			catch(IOException exc) {
				DDDebug.Log(exc);
			}
		}
	}

	
	public static Texture2D LoadHeroTexture(string fileName, bool isBundle = true)
	{
		UnityEngine.Object textureObject = null;

		// Bundle textures come from the shared "profile" bundle, others from
		// Resources/profile/<fileName>; the result is null if it is missing or is not a Texture2D.
		if(isBundle)
		{
			if(!bundlePool.ContainsKey("profile")) {
				bundlePool.Add("profile",UnityEngine.AssetBundle.LoadFromFile(UnityEngine.Application.persistentDataPath + prefix + "/profile"));
				DDDebug.Log("LoadHeroTexture. Load bundle file.");
			}

			textureObject = ((UnityEngine.AssetBundle)bundlePool["profile"]).LoadAsset(fileName);
		}
		else
		{
			if(!texturePool.ContainsKey(fileName)) {
				texturePool[fileName] = UnityEngine.Resources.Load(Path.Combine("profile", fileName));
			}

			textureObject = texturePool[fileName];
		}

		if(textureObject == null)
		{
			return null;
		}
		return textureObject as Texture2D;
	}

	
	public static UnityEngine.Object LoadSound(string fileName){
		// The check is case-sensitive: names containing "Effect" are read from the shared "effect"
		// bundle with the case of the last segment kept.
		if(fileName.Contains("Effect"))
		{
			if(!bundlePool.ContainsKey("effect")) {
				bundlePool.Add("effect",UnityEngine.AssetBundle.LoadFromFile(UnityEngine.Application.persistentDataPath + prefix + "/effect"));
			}
			string name = fileName.Split(new char[] {'/'}).Last();
			return ((UnityEngine.AssetBundle)bundlePool["effect"]).LoadAsset(name);
		}

		// Every other sound has its own bundle named after its lowercased last segment, holding an
		// asset with that same name: "Sound/BGM_Town" reads asset "bgm_town" from bundle
		// "bgm_town".
		string key = fileName.Split(new char[] {'/'}).Last().ToLower();
		
		if(!bundlePool.ContainsKey(key)) {
			bundlePool.Add(key,UnityEngine.AssetBundle.LoadFromFile(UnityEngine.Application.persistentDataPath + prefix + "/" + key));
		}

		return ((UnityEngine.AssetBundle)bundlePool[key]).LoadAsset(key);
	}

	public static string LoadTable(string fileName){
		
		string downloadPath = Path.Combine(Application.persistentDataPath, Path.GetFileName(fileName) + ".bytes");
		DDDebug.Log(downloadPath);
		
		byte[] buffer;
		
		StreamReader textReader = null;
		
		// Prefers the downloaded <name>.bytes in persistentDataPath; if it can't be opened, the
		// table is read from a Resources TextAsset instead.
		try{
			textReader = new StreamReader(downloadPath);
		}
		catch{
			downloadPath = Path.GetFileName(fileName);
			
			TextAsset textasset = Resources.Load(fileName) as TextAsset;
			
			buffer = NetCrypt.DecryptRC4WithSha1(textasset.bytes);
			
			// Both paths decrypt first and then drop the three-byte UTF-8 mark EF BB BF; the
			// indexing assumes at least three bytes.
			if(buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf) {
				buffer = buffer.Skip(3).ToArray();
			}
			return Encoding.UTF8.GetString(buffer);
		}
		
		buffer = NetCrypt.DecryptRC4WithSha1(File.ReadAllBytes(downloadPath));
		
		if(buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf) {
			buffer = buffer.Skip(3).ToArray();
		}
		
		return Encoding.UTF8.GetString(buffer);
	}

	
	public static string LoadStage(string dungeonMap){

		string path = Path.Combine("Stages", dungeonMap);
		// Path.GetFileName drops "Stages", so "Stages/boss1" becomes
		// persistentDataPath/boss1.bytes; unlike LoadTable there is no Resources fallback.
		string downloadPath = Path.Combine(Application.persistentDataPath, Path.GetFileName(path) + ".bytes");
		DDDebug.Log(downloadPath);

		byte[] buffer = NetCrypt.DecryptRC4WithSha1(File.ReadAllBytes(downloadPath));

		if(buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf) {
			buffer = buffer.Skip(3).ToArray();
		}

		return Encoding.UTF8.GetString(buffer);
	}

	
	#region WWW처리 [NOT USED NOW]
	public static void LoadAsset(string path, bool isBundle = false){
		if(dictionaryPool.ContainsKey(Path.GetFileName(path))){
			return;
		}
		
		Dictionary<string,UnityEngine.Object> assetDictionary = new Dictionary<string,UnityEngine.Object>();
		
		
		// Opens the bundle from persistentDataPath/path, without prefix, and stores nothing when
		// the file can't be opened.
		UnityEngine.AssetBundle assetbundle = UnityEngine.AssetBundle.LoadFromFile(UnityEngine.Application.persistentDataPath + "/" + path);
		
		if(assetbundle == null){
			return;
		}
		
		UnityEngine.Object[] loadedAssets = assetbundle.LoadAllAssets();
		
		for(int i = 0 ; i < loadedAssets.Count() ; i++){
			if(!assetDictionary.ContainsKey(loadedAssets[i].name)){
				assetDictionary.Add(loadedAssets[i].name,loadedAssets[i]);
			}
		}
		dictionaryPool.Add(path,assetDictionary);
	}

	
	public static void LoadAssetAsync(string path, bool isBundle = false){
		if(requestDictionaryPool.ContainsKey(Path.GetFileName(path))){
			return;
		}
		
		Dictionary<string,UnityEngine.Object> assetDictionary = new Dictionary<string,UnityEngine.Object>();
		
		
		
		UnityEngine.AssetBundleRequest loadedAssets = UnityEngine.AssetBundle.LoadFromFile(UnityEngine.Application.persistentDataPath + "/" + path ).LoadAllAssetsAsync();
		
		for(int i = 0 ; i < loadedAssets.allAssets.Length ; i++){
			if(!assetDictionary.ContainsKey(loadedAssets.allAssets[i].name)){
				assetDictionary.Add(loadedAssets.allAssets[i].name,loadedAssets.allAssets[i]);
			}
		}
		dictionaryPool.Add(path,assetDictionary);
	}
	/// <summary>
	/// Removing the entry makes the next Load(bundleName, fileName) read the bundle and index it
	/// again.
	/// </summary>
	public static void UnLoadAsset(string bundleName){
		if(dictionaryPool.ContainsKey(bundleName)){
			DDDebug.Log("Unload");
			dictionaryPool.Remove(bundleName);
		}
	}
	
	
	
	public static UnityEngine.Object LoadMap(string bundleName ,string path ){
		string key = Path.GetFileName(path);
		DDDebug.Log("path : " + path );
		DDDebug.Log("key : " + key );
		
		// Throws unless an earlier Load(bundleName, ...) or LoadAsset has filled this bundle's
		// dictionary.
		return dictionaryPool[bundleName][key];
	}
	
	public static void LoadAsset(){
	}
	#endregion

}
