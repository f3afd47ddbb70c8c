/*
 * Builds a list of hero icon capture jobs and passes it to IconManager.Instance.RenderIconsToFile,
 * which renders them to files. Awake fixes the screen at 256x256 fullscreen. Start fills the list
 * from PubHeroIcons and then MercenaryIcons, so the second method's grid positions continue after
 * the first's. Each job names its file after the hero's idNum and copies that hero's part resource
 * list.
 */
using UnityEngine;
using System;
using RENLAVO.Util.Captrue;
using RENLAVO.Table;
using System.Collections.Generic;
using RENLAVO.Capture;

namespace RENLAVO.Util.Captrue
{
	public class IconCapture : MonoBehaviour
	{
		public Transform m_RenderTransform;
		public float m_CameraFOV = 0.7f;

		void Awake()
		{
			Screen.SetResolution(256, 256, true);
		}

		void Start()
		{
			List<RenderTargetSaveFile> list = new List<RenderTargetSaveFile>();

			PubHeroIcons(list);
			MercenaryIcons(list);

			IconManager.Instance.RenderIconsToFile(list);
		}

		public void PubHeroIcons(List<RenderTargetSaveFile> renderList)
		{
			DDDebug.Log("@@ PubHeroIcons :: " + HeroIconTableLoader.Instance.Count);

			for(int ix = 0; ix < HeroIconTableLoader.Instance.Count; ++ix)
			{
				var data = HeroIconTableLoader.Instance[ix];
				RenderTargetSaveFile item = new RenderTargetSaveFile();
				item.cameraPos = new Vector3(-0.05f, 0.2f, -300f);
				item.fileName = data.idNum.ToString();
				item.parent = m_RenderTransform;
				// Lays models out in rows of ten, two units apart, with rows running downward from
				// y = 3: index 23 goes to (6, -1, 0).
				item.targetPos = new Vector3((ix % 10) * 2, 3 - 2 * (ix / 10), 0);
				item.classType = data.heroClass;

				item.cameraOrthoSize = m_CameraFOV;

				item.resList = new List<string>(HeroIconTableLoader.Instance.GetInfo(data.idNum).partRes);
				item.textureType = RENLAVO.Capture.TextureType.Thumnail;
				renderList.Add(item);
			}
		}

		public void MercenaryIcons(List<RenderTargetSaveFile> renderList)
		{
			var lst = HeroIconTableLoader.Instance.ToList();
			DDDebug.Log("@@ MercenaryIcons :: " + lst.Count);

			// dataIndex starts at the number of jobs already listed, so these models take the next
			// free grid cells instead of overlapping earlier ones.
			for(int ix = 0, dataIndex = renderList.Count; ix < lst.Count; ++ix, ++dataIndex)
			{
				var data = lst[ix];
				RenderTargetSaveFile item = new RenderTargetSaveFile();
				item.cameraPos = new Vector3(-0.05f, 0.2f, -300f);
				item.fileName = data.idNum.ToString();
				item.parent = m_RenderTransform;
				item.targetPos = new Vector3((dataIndex % 10) * 2, 3 - 2 * (dataIndex / 10), 0);
				item.classType = data.heroClass;

				item.cameraOrthoSize = m_CameraFOV;

				item.resList = new List<string>(data.partRes);
				item.textureType = RENLAVO.Capture.TextureType.Thumnail;
				renderList.Add(item);
			}
		}
	}
}
