/*
 * Floating text label that follows a world-space target on the UI layer. Each LateUpdate projects
 * the target through the game camera into viewport space, places the label there through the UI
 * camera, and then adds an offset. SetText colours the label gradient by kind and prefixes "+" to
 * HP and SPD values. The object deactivates itself three seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class EFFont : MonoBehaviour {

	[SerializeField]
	private Transform m_Target = null;
	[SerializeField]
	private Camera m_GameCamera = null;
	[SerializeField]
	private Camera m_UiCamera = null;

	[SerializeField]
	private Vector3 m_Offset = Vector3.zero;

	[SerializeField]
	private UILabel m_Label = null;

	private Transform m_Transform = null;

	public FontColor m_fontColor;
	public ColorPair HPcolor;
	public ColorPair SPDcolor;
	public ColorPair MISScolor;

	void Reset()
	{
		FollowTarget();
	}

	void Awake()
	{
		m_Transform = transform;

	}

	void Start()
	{
		// Unassigned cameras fall back to the main camera and the NGUI camera that renders this
		// object's layer.
		if (m_GameCamera == null)
		{
			m_GameCamera = Camera.main;
		}
		
		if (m_UiCamera == null)
		{
			m_UiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		StartCoroutine(HideObj());
	}

	IEnumerator HideObj()
	{
		yield return new WaitForSeconds(3f);

		gameObject.SetActive(false);
	}

	void LateUpdate()
	{
		FollowTarget();
	}

	public void SetTarget(Transform target, Vector3 offset)
	{
		m_Target = target;
		m_Offset = offset;
	}

	public void SetText(string val, FontColor color)
	{
		switch(color)
		{
			case FontColor.HP:
			SetTextColor(HPcolor);
			val = "+" + val;
			break;

			case FontColor.SPD:
			SetTextColor(SPDcolor);
			val = "+" + val;
			break;

			case FontColor.MISS:
			// MISS text is shown as given, with no "+" prefix.
			SetTextColor(MISScolor);
			break;
		}
		m_Label.text = val;
	}
	

	private void FollowTarget()
	{
		if (m_Target == null)
		{
			return;
		}

		Vector3 targetPos = m_GameCamera.WorldToViewportPoint(m_Target.position);
		transform.position = m_UiCamera.ViewportToWorldPoint(targetPos);
		// After placing in world space, the local position is read back, the offset is added, x is
		// floored to a whole unit and z is zeroed. Example: local x 12.7 with offset x 0 becomes
		// 12.
		targetPos = m_Transform.localPosition + m_Offset;
		targetPos.x = Mathf.FloorToInt(targetPos.x);
		targetPos.z = 0;
		m_Transform.localPosition = targetPos;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public enum FontColor{
		HP,
		SPD,
		MISS
	}

	[System.Serializable]
	public class ColorPair{
		public Color Top;
		public Color Bottom;
	}

	private void SetTextColor(ColorPair colorPair)
	{
		m_Label.gradientTop = colorPair.Top;
		m_Label.gradientBottom = colorPair.Bottom;
	}
}
