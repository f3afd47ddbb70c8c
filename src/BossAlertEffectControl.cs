/*
 * Turns each child BoxCollider2D into a grid of one-unit tiles borrowed from the scene. StartAnim
 * lays out and animates warning tiles over those areas. AttackAnim hands the warning tiles back
 * and lays out attack tiles over the same areas, and DestroyEffect hands the attack tiles back.
 * The two lists are the only record of borrowed tiles, so each set goes back through its Destroy
 * method before its list is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossAlertEffectControl : MonoBehaviour 
{
	// 위험 타일들
	private List<RangeEffectControl> m_EffectWarningList = new List<RangeEffectControl>();
	// 공격 타일들
	private List<RangeEffectControl> m_EffectAttackList = new List<RangeEffectControl>();
	
	// 박스 콜라이더들
	public BoxCollider2D[] m_BoxColliders;

	void Awake () 
	{
		m_BoxColliders = transform.GetComponentsInChildren<BoxCollider2D> ();
		// The object starts hidden once its colliders are cached.
		gameObject.SetActive (false);
	}

	private void MakeWarningEffects()
	{
		// Clear drops any remaining references without passing them to ReleaseWarningObject.
		m_EffectWarningList.Clear ();
		BossRaidScene scene = BossRaidScene.Instance;
		for (int i=0; i<m_BoxColliders.Length; i++) {
			BoxCollider2D collider = m_BoxColliders[i];
			Vector2 offset = collider.offset;
			Vector2 size = collider.size;

			Vector3 pos = collider.gameObject.transform.position;
			Vector2 half = size / 2f;

			// Bottom-left tile centre: position plus offset minus half size, plus 0.5; a 3x2 box
			// at the origin gives (-1, -0.5).
			Vector2 position = new Vector2 (pos.x + offset.x - half.x + 0.5f, pos.y + offset.y - half.y + 0.5f);
			
			// Loop bounds are compared against float sizes. A 3x2 box at the origin yields six
			// tiles at x −1, 0, 1 and y −0.5, 0.5, and a width of 2.5 would yield three columns.
			for (int j=0; j<size.x; j++) {
				for (int k=0; k<size.y; k++) {
					RangeEffectControl control = scene.GetWarningObject();
					control.name = j+"_"+k;
					// Tiles are parented here so they follow this object; their j_k names count
					// per collider and repeat across colliders.
					control.transform.parent = transform;
					control.transform.localScale = Vector3.one;
					control.transform.position = new Vector3 (position.x + 1f*j, position.y + 1f*k, 0f);
					m_EffectWarningList.Add(control);
				}
			}
		}
	}

	private void MakeAttackEffects()
	{
		m_EffectAttackList.Clear ();
		BossRaidScene scene = BossRaidScene.Instance;
		for (int i=0; i<m_BoxColliders.Length; i++) {
			BoxCollider2D collider = m_BoxColliders[i];
			Vector2 offset = collider.offset;
			Vector2 size = collider.size;
			Vector3 pos = collider.gameObject.transform.position;
			Vector2 half = size / 2f;
			
			Vector2 position = new Vector2 (pos.x + offset.x - half.x + 0.5f, pos.y + offset.y - half.y + 0.5f);

			for (int j=0; j<size.x; j++) {
				for (int k=0; k<size.y; k++) {
					// Unlike warning tiles, attack tiles are not activated or animated here.
					RangeEffectControl control = scene.GetRangeAttackObject();
					control.name = j+"_"+k;
					control.transform.parent = transform;
					control.transform.localScale = Vector3.one;
					control.transform.position = new Vector3 (position.x + 1f*j, position.y + 1f*k, 0f);
					m_EffectAttackList.Add(control);
				}
			}
		}
	}

	// 위험 영역 애니메이션 시작
	public void StartAnim(float playTime)
	{
		MakeWarningEffects ();
		for (int i=0; i<m_EffectWarningList.Count; i++) {
			RangeEffectControl control = m_EffectWarningList[i];
			control.OnActive();
			control.StartAnim(playTime);
		}
	}

	// 공격 영역 애니메이션 시작
	public void AttackAnim()
	{
		DestroyEffectWarning ();
		MakeAttackEffects ();
	}

	// 영역 콜라이더 조작
	public void SetCollider(bool isEnable)
	{
		for (int i=0; i<m_BoxColliders.Length; i++) {
			BoxCollider2D collider = m_BoxColliders[i];
			// Only switches the colliders on or off; tiles already placed stay where they are.
			collider.enabled = isEnable;
		}
	}

	// 위험 영역 반환
	public void DestroyEffectWarning()
	{
		BossRaidScene scene = BossRaidScene.Instance;
		for (int i=0; i<m_EffectWarningList.Count; i++) {
			scene.ReleaseWarningObject (m_EffectWarningList[i]);
		}
		m_EffectWarningList.Clear ();
	}

	// 공격 영역 반환
	public void DestroyEffect()
	{
		BossRaidScene scene = BossRaidScene.Instance;
		for (int i=0; i<m_EffectAttackList.Count; i++) {
			scene.ReleaseRangeAttackObject (m_EffectAttackList[i]);
		}
		m_EffectAttackList.Clear ();
	}
}
