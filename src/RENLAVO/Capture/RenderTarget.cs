/*
 * Plain data holders for model captures: what to render, where to place model and camera, and
 * where to write the result.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RENLAVO.Capture
{
	public class RenderTarget
	{
		public Transform parent;
		public Vector3 cameraPos;
		public Vector3 targetPos;
		public string fileName;
		public UITexture targetTexture;
		public HeroClassType classType;
		public float cameraOrthoSize;
		public TextureType textureType;
	}

	/// <summary>
	/// Adds the list of part resources that make up the captured model.
	/// </summary>
	public class RenderTargetSaveFile : RenderTarget
	{
		public List<string> resList;
	}

	public class RenderData
	{
		public Camera camera;
		public SkinnedMeshRenderer mesh;
		public RenderTexture renderTex;
		public int texWidth;
		public int texHeight;
		public float cameraOrthoSize;
	}
}

namespace RENLAVO.Capture
{
	/// <summary>
	/// Kind of texture a capture produces.
	/// </summary>
	public enum TextureType
	{
		Thumnail,
		Filed,
		Boss,
	}
}
