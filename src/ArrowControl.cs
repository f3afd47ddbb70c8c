/*
 * Flies an arrow sprite horizontally toward a boss for a critical-damage skill. Launch places the
 * arrow, faces it and works out its speed. Update then moves it each frame until it is within 0.5
 * units of its target. At that point it shows a hit effect, hands the effect object back to the
 * scene and triggers the skill's action.
 */
using UnityEngine;
using RENLAVO.Skill;

public class ArrowControl : MonoBehaviour 
{
	// 스피드
	private float m_MoveSpeed;
	// 타겟 위치
	private Vector3 m_To;
	// 화살
	private Transform m_Transform;
	// 스케일
	private Vector3 m_Scale;
	// 보스 위치
	private Vector3 m_BossPosition;
	// 스킬
	private Skill m_Skill;
	// 이팩트
	private AttackEffectControl m_AttackControl;
	// 플래이 여부
	private bool m_IsLunch;

	void Awake()
	{
		m_IsLunch = false;
		m_Transform = transform;
		m_Scale = m_Transform.localScale;
	}

	public void Launch(Vector3 heroPos, AttackEffectControl control, Skill skill)
	{
		m_Skill = skill;
		m_AttackControl = control;
		// SetTargetPos has to run first because it fills m_BossPosition, which SetArrowDirection
		// reads.
		SetTargetPos (heroPos, skill);
		SetArrowDirection (heroPos);
		m_IsLunch = true;
	}

	/// <summary>
	/// 타겟 위치 설정
	/// </summary>
	private void SetTargetPos(Vector3 heroPos, Skill skill)
	{
		// The skill must be a SkillCriticalDamage: any other type makes the cast null and this
		// line throws.
		m_BossPosition = (skill as SkillCriticalDamage).m_Receiver.GetBoneTransform ("chin").position;
		var boss = m_BossPosition;
		boss.y += 1f;
		var start = boss;
		float dx = 15f;
		float dy = 6f;
		if (m_BossPosition.x > heroPos.x) {
			start.x -= dx;
			boss.x -= dy;
		} else {
			start.x += dx;
			boss.x += dy;
		}
		// Start and target differ only in x, by 15 − 6 = 9 units, so a skill time of 0.5 gives a
		// speed of 18 units per second.
		m_MoveSpeed = Vector3.Distance (boss, start) / skill.m_SkillTime;
		m_Transform.localPosition = start;
		m_To = boss;
	}

	private void SetArrowDirection(Vector3 heroPos)
	{
		bool isLeft = m_BossPosition.x > heroPos.x;
		var scale = m_Scale;
		// Flipping starts from the scale cached in Awake, so repeated launches never flip an
		// already flipped scale.
		scale.x = isLeft ? -scale.x : scale.x;
		m_Transform.localScale = scale;
	}

	void Update()
	{
		if (m_IsLunch) {
			Move ();
		}
	}

	private void Move()
	{
		float distance = 0f;
		Vector3 direction = m_To - m_Transform.localPosition;
		direction.Normalize ();
		Vector3 pos = m_Transform.localPosition + direction * m_MoveSpeed * Time.deltaTime;
		m_Transform.localPosition = pos;
		distance = Vector3.Distance (pos, m_To);
		if (distance < 0.5f) {
			direction *= -1f;
			// Start and target share y and z, so the flipped direction is ±1 in x and the effect
			// lands 1.1 units toward the hero side and 1 unit up.
			Vector3 showPos = m_BossPosition + new Vector3 (1.1f * direction.x, 1f, 0f);
			BossRaidScene.Instance.ShowArrowEffect(showPos);
			m_IsLunch = false;
			BossRaidScene.Instance.ReleaseSkillArrow(m_AttackControl);
			m_Skill.OnAction ();

		}
	}
}
