/*
 * Captures 256x256 snapshots of hero models with one hidden orthographic camera, and shows or
 * saves them as icons. RenderIcons starts a coroutine that loads stored textures into UI textures.
 * RenderIconsToFile starts a coroutine that instantiates, poses and captures each hero in turn.
 * Each capture parents the shared camera to the hero, renders into a new RenderTexture, reads the
 * pixels back and writes a PNG under GetSavedPath. The camera is then returned to the manager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace RENLAVO.Capture
{
	public class IconManager : MonoBehaviour {
		private static IconManager m_instance;

		[SerializeField]
		private Camera m_Camera;

		/// <summary>
		/// Uses the cached instance if there is one, else any IconManager in the scene, else
		/// creates one on a new GameObject and logs that fallback. AddComponent runs Awake, so the
		/// camera exists in every case.
		/// </summary>
		public static IconManager Instance {
			get {
				if (m_instance == null) {
					m_instance = (IconManager)FindObjectOfType (typeof(IconManager));

					if (m_instance == null) {
						GameObject obj = new GameObject ("IconManager");
						m_instance = obj.AddComponent (typeof(IconManager)) as IconManager;
						DDDebug.Log ("Fail to get IconManager Instance");
					}
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Puts the global time scale back to 1 and drops the cached instance.
		/// </summary>
		void OnApplicationQuit() {
			Time.timeScale 	= 1.0f;
			m_instance 		= null;
		}

		// Use this for initialization
		void Awake () 
		{
			InitCamera ();
		}

		void InitCamera() 
		{
			GameObject obj 						= new GameObject ();
			m_Camera 							= obj.AddComponent<Camera> ();
			m_Camera.transform.parent  			= transform;
			// Culls every layer except Hero, so only the hero model appears in a capture.
			m_Camera.cullingMask 	  			= 1 << LayerMask.NameToLayer ("Hero");
			m_Camera.clearFlags					= CameraClearFlags.SolidColor;
			// A clear colour with zero alpha gives the icons a transparent background.
			m_Camera.backgroundColor 			= new Color (1f, 1f, 1f, 0f);
			m_Camera.renderingPath				= RenderingPath.UsePlayerSettings;
			m_Camera.orthographic				= true;
			m_Camera.depth						= -1;
			// Kept inactive, so it draws only when a capture turns it on and calls Render.
			m_Camera.gameObject.SetActive (false);
		}

		public void RenderIcons(List<RenderTarget> list) {
			StartCoroutine (StartRenderIcon (list));
		}

		public void RenderIconsToFile(List<RenderTargetSaveFile> list) {
			StartCoroutine (StartRenderIconToFile (list));
		}

		IEnumerator StartRenderIconToFile(List<RenderTargetSaveFile> list)
		{
			// Anti-aliasing is raised to 8 samples for all captures and set back to the earlier
			// value after the loop.
			int oldAntiAliasing 				= QualitySettings.antiAliasing;
			QualitySettings.antiAliasing 		= 8;

			for (int i = 0; i < list.Count; i++) {
				RenderTargetSaveFile target 		= list [i];
				GameObject heroObj 					= CreateHero (target);

				// Lets a frame pass after instantiation before the hero's HeroControl is used.
				yield return new WaitForEndOfFrame ();

				HeroControl heroControl 			= heroObj.GetComponent<HeroControl> ();
				heroControl.PlayAnimation ("profile", false, false);
				heroControl.ModifyParts (target.classType, target.resList, true);

				// Gives the profile animation and the part change 0.3 scaled seconds before the
				// capture.
				yield return new WaitForSeconds (0.3f);

				RenderIconToFile (list[i], heroObj);

				// Shows the share of items done before this one. With 4 items the log reads 0, 25,
				// 50 and 75, and the Done line follows.
				DDDebug.Log ((((float)i / (float)list.Count) * 100f) + "%");
			}

			QualitySettings.antiAliasing 		= oldAntiAliasing;
			DDDebug.Log ("100% Done~~~~~~~ : Count = " + list.Count);
		}

		IEnumerator StartRenderIcon(List<RenderTarget> list)
		{
			for (int i = 0; i < list.Count; i++) 
			{
				RenderTarget target 				= list [i];
				Texture2D tex 						= DDResource.LoadHeroTexture (target.fileName, true);
				yield return null;
				target.targetTexture.mainTexture 	= tex;
				if (target.textureType == TextureType.Thumnail) 
				{
					SetThumnail (target.targetTexture);
				}
			}
		}
		#region Test
		public GameObject CreateHero(RenderTargetSaveFile target) 
		{
			Hero hero 					= null;

			// Picks the prefab by class and instantiates it under target.parent. The scale is then
			// reset and the Icon child hidden, so it does not appear in the picture.
			switch (target.classType) 
			{
			case HeroClassType.Warrior: 	hero = ((GameObject)DDResource.Instantiate (target.parent.gameObject, "Prefab/ScenePrefab/InDungeon/IGKnightHero")).transform.GetComponent<Hero> ();		break;
			case HeroClassType.Wizard:		hero = ((GameObject)DDResource.Instantiate (target.parent.gameObject, "Prefab/ScenePrefab/InDungeon/IGMagicianHero")).transform.GetComponent<Hero> ();		break;
			case HeroClassType.Archer:		hero = ((GameObject)DDResource.Instantiate (target.parent.gameObject, "Prefab/ScenePrefab/InDungeon/IGArcherHero")).transform.GetComponent<Hero> ();		break;
			}
			hero.transform.localScale 			= new Vector3 (1f, 1f, 1f);
			hero.transform.localPosition 		= target.targetPos;
			hero.transform.Find ("Icon").gameObject.SetActive (false);

			return hero.gameObject;
		}
		#endregion

		private RenderTexture CreateRenderTexture(RenderTarget target) 
		{
			// This size must match the 256x256 area that the capture methods read back.
			int size 							= 256;
			RenderTexture renderTex 			= new RenderTexture (size, size, 24, RenderTextureFormat.ARGB32);
			renderTex.name 						= "renderHeroTexture";
			Material mat 						= new Material (Shader.Find ("Unlit/Transparent Colored"));
			mat.SetTexture ("_Base", renderTex);

			// cameraPos is a local position, because the caller has already parented the camera to
			// the hero.
			m_Camera.orthographicSize 			= target.cameraOrthoSize;
			m_Camera.targetTexture 				= renderTex;
			m_Camera.transform.localPosition 	= target.cameraPos;

			return renderTex;
		}

		private void CaptureHero(RenderTarget target, RenderTexture renderTex, SkinnedMeshRenderer mesh) {
			m_Camera.gameObject.SetActive (true);
			int width 						= 256;
			int height 						= 256;

			Shader originShader 			= mesh.material.shader;
			// The hero's shader is switched to the unlit transparent one for this render and
			// restored afterwards.
			mesh.material.shader 			= Shader.Find ("Unlit/Transparent Colored");

			m_Camera.Render();

			// ReadPixels copies from the active RenderTexture, so it is set here and cleared once
			// the copy is done.
			RenderTexture.active 			= renderTex;

			Texture2D newTex 				= new Texture2D(width, height, TextureFormat.ARGB32 , false);
			newTex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
			newTex.Apply();
			m_Camera.targetTexture 			= null;
			RenderTexture.active 			= null;

			m_Camera.gameObject.SetActive (false);
			mesh.material.shader 			= originShader;
			SaveTextureToFile (newTex, target.fileName);

			target.targetTexture.mainTexture = newTex;
			if (target.textureType == TextureType.Thumnail) 
			{
				SetThumnail (target.targetTexture);
			}

			// Moves the camera back under the manager before RenderIcon destroys the hero.
			// Otherwise the camera would be destroyed along with the hero.
			m_Camera.transform.parent 		= transform;

			Destroy (renderTex);
		}

		private void SetThumnail(UITexture texture) 
		{
			// Shows the middle of the texture: u from 0.17 to 0.77 and v from 0.16 to 0.76, which
			// is 60% of each side.
			texture.uvRect = new Rect (0.17f, 0.16f, 0.6f, 0.6f);
		}

		public void RenderIcon(RenderTarget target, GameObject heroObj) 
		{
			m_Camera.transform.parent 		= heroObj.transform;
			m_Camera.transform.localScale 	= Vector3.one;

			RenderTexture renderTex 		= CreateRenderTexture (target);
			SkinnedMeshRenderer mesh 		= heroObj.GetComponent<HeroControl> ().m_boneHeroController.GetComponent<SkinnedMeshRenderer>();
			CaptureHero (target, renderTex, mesh);

			Destroy (heroObj);
		}

		/// <summary>
		/// Same setup as RenderIcon, but it only writes to file and leaves heroObj in the scene.
		/// </summary>
		private void RenderIconToFile(RenderTarget target, GameObject heroObj) 
		{
			m_Camera.transform.parent 		= heroObj.transform;
			m_Camera.transform.localScale 	= Vector3.one;

			RenderTexture renderTex 		= CreateRenderTexture (target);
			SkinnedMeshRenderer mesh 		= heroObj.GetComponent<HeroControl> ().m_boneHeroController.GetComponent<SkinnedMeshRenderer>();
			CaptureToFile (target, renderTex, mesh);
		}

		private void CaptureToFile(RenderTarget target, RenderTexture renderTex, SkinnedMeshRenderer mesh) {

			m_Camera.gameObject.SetActive (true);
			int width 						= 256;
			int height 						= 256;

			Shader originShader 			= mesh.material.shader;
			mesh.material.shader 			= Shader.Find ("Unlit/Transparent Colored");

			m_Camera.targetTexture 			= renderTex;
			m_Camera.Render();

			RenderTexture.active 			= renderTex;

			Texture2D newTex 				= new Texture2D(width, height, TextureFormat.ARGB32 , false);
			newTex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
			newTex.Apply();

			m_Camera.targetTexture 			= null;
			RenderTexture.active 			= null;

			m_Camera.gameObject.SetActive (false);
			mesh.material.shader 			= originShader;
			SaveTextureToFile (newTex, target.fileName);

			m_Camera.transform.parent 		= transform;

			Destroy (renderTex);
		}

		public void SaveTextureToFile(Texture2D texture, string fileName, bool isJpg = true)
		{
			isJpg = false;
			byte[] pngData 		= isJpg == false ? texture.EncodeToPNG () : texture.EncodeToJPG ();
			string extension 	= isJpg == false ? ".png" : ".jpg";

			// Android joins the path with Path.Combine and other platforms with '/'. Both create
			// the folder if it is missing. Only IOException is caught and logged.
			if (Application.platform == RuntimePlatform.Android) {
				string filePath = GetSavedPath ();

				try
				{
					if (Directory.Exists (filePath) == false) {
						Directory.CreateDirectory (filePath);
					}
					filePath = Path.Combine (filePath, fileName + extension);
					File.WriteAllBytes (filePath, pngData);
				}
				catch (IOException ioEx)
				{
					DDDebug.Log (ioEx);
				}
			} 
			else 
			{
				string filePath = GetSavedPath ();
				try
				{
					if(Directory.Exists(filePath) == false ) {
						Directory.CreateDirectory(filePath);
					}
					File.WriteAllBytes (filePath + "/" + fileName + extension, pngData);
				}
				catch (IOException ioEx)
				{
					DDDebug.Log (ioEx);
				}
			}
		}

		public string GetSavedPath() {
			string filePath 			= string.Empty;
			// Android uses the parent of persistentDataPath, cut at the last '/', so /a/b/files
			// becomes /a/b. Other platforms use AssetBundle/Profile under dataPath.
			if (Application.platform == RuntimePlatform.Android) {
				filePath 				= Application.persistentDataPath;
				filePath 				= filePath.Substring (0, filePath.LastIndexOf ('/'));
			} else {
				filePath 				= Application.dataPath + "/AssetBundle/Profile";

			}
			return filePath;
		}

		public void TestCaptureList()
		{
		}
		public void TestCapture(GameObject heroObj)
		{
		}
	}
}
