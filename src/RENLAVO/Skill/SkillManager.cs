/*
 * Builds a new skill object for a SkillType. Types with no case return null, so callers must check
 * the result before using it.
 */
namespace RENLAVO.Skill
{
	public class SkillManager
	{
		public SkillManager() {
		}
			
		public static Skill CreateSkill(SkillType type)
		{
			switch(type)
			{
				case SkillType.Aggro:
					return new SkillAggro();
				case SkillType.SpeedUp:
					return new SkillSpeedUp();
				case SkillType.Freeze:
					return new SkillFreeze();
				case SkillType.CriticalDamage:
					return new SkillCriticalDamage();
				default:
					return null;
			}
		}
	}
}
