/*
 * SkillManager.CreateSkill only constructs this skill. Its whole effect comes from Init, which
 * freezes every receiver for skillTime at once, while OnAction does nothing.
 */
using System.Collections.Generic;

namespace RENLAVO.Skill
{
	public class SkillFreeze : Skill
	{
		public List<MonsterMove> m_Receivers;
		
		public SkillFreeze()
		{
		}
		
		public void Init (List<MonsterMove> receivers, float skillTime)
		{
			this.m_Receivers = receivers;
			this.m_SkillTime = skillTime;
			
			for (int i =0; i< this.m_Receivers.Count; i++)
			{
				this.m_Receivers[i].SetFreeze(this.m_SkillTime);
			}
		}
		
		public override void OnAction ()
		{
			return;
		}
		
		public override SkillType GetSkillType()
		{
			return SkillType.Freeze;
		}
	}
}
