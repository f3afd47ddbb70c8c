using System;

// Enum for Quest
public enum QuestType
{
	/// <summary>
	/// None is 0. The members are implicitly numbered, so adding one anywhere but the end renumbers
	/// every later quest type.
	/// </summary>
	None = 0,
	StageClear,		// 스테이지 클리어 타입  S==　
	StageClearedFirst,	// 스테이지 클리어 첫회 타입 S==　
	RequestItem,		// 조합 타입
	LevelUpWorker,		// 캐릭터 레벨 업 타입 E=	레벨
	UpPlayerHPLv,		// HP 레벨 업 타입 E#	% UIPanelDungeon_Result 셋
	UpPlayerSPDLv,		// SPD 레벨업 타입 E#	% S==　
	AnyStageClear,		// 특정 스테이지 클리어
	LevelUpAnyWorker,	// 특정 캐릭터 레벨 업
	PlayerHPLv,			// 플레이어 체력 레벨 확인
	PlayerSPDLv,			// 플레이어 이속 레벨 확인 
	ItemIsInInvenCheck,	// 인벤에 특정 아이템이 있는지 E#	% S== JP_Script/Scene/InGameScene/UIPanelDungeon.cs
	ArtifactEquipCheck, // 유물이 장착되었는지 
	TombStageClearedFirst	// 스테이지 클리어 첫회 타입 (유물 포함)
}
