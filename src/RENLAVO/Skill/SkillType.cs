namespace RENLAVO.Skill
{
	public enum SkillType
	{
		// 카달로그나 웹에서 스킬 추가시 스킬명과 타입명이 대응되야한다.
		None = 0,
		SpeedUp,		// 스피드 업 = 공속 업 스킬
		Aggro,			// 어그로 전체 업 스킬
		CriticalDamage,	// 치명타 스킬
		Freeze,			// 빙결 스킬
		/// <summary>
		/// Count is 5 because it includes None.
		/// </summary>
		Count
	}
}
