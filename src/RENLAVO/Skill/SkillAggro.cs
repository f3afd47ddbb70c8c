/*
 * Timed aggro skill holding a hero and an armor ratio; its effect lies in GetRealDamage, since
 * OnAction does nothing when the base timer expires.
 */
using UnityEngine;

namespace RENLAVO.Skill
{
	/// <summary>
    /// aggro skill
	/// </summary>
    public class SkillAggro : Skill
	{
        public Hero m_Receiver;
        public float m_ArmorRatio;

        public void Init(Hero receiver, float skillTime, float ratio)
        {
            m_Receiver = receiver;
            m_ArmorRatio = ratio;
            m_SkillTime = skillTime;
        }

        public override void OnAction()
        {
        }

        public int GetRealDamage(int damage)
        {
            // Truncates toward zero: damage 100 at ratio 0.25 gives 75.
            return (int)(damage * (1f - m_ArmorRatio));
        }


        public override SkillType GetSkillType()
        {
            return SkillType.Aggro;
        }
    }
}
