/*
 * Delayed critical hit: Init stores a boss, a delay and a damage value, and once the base Update
 * counter reaches the delay, OnAction applies that damage with critical color and size.
 */
using UnityEngine;

namespace RENLAVO.Skill
{
	/// <summary>
    /// Fatal blow skill
	/// </summary>
    public class SkillCriticalDamage : Skill
	{
        public BossMonster m_Receiver;
        public int m_FeverAttackPoint;

        public void Init(BossMonster receiver, float skillTime, int attackPoint)
        {
            m_Receiver = receiver;
            m_SkillTime = skillTime;
            m_FeverAttackPoint = attackPoint;
        }

        public override void OnAction()
        {
            DDDebug.Log("@@@@@ OnAction");
            // Requires m_Receiver to be set, normally by Init.
            m_Receiver.SetDamage(m_FeverAttackPoint, RaidHpControl.HpColor.Ciritical, RaidHpControl.Size.Critical);
        }


        public override SkillType GetSkillType()
        {
            return SkillType.CriticalDamage;
        }
    }
}
