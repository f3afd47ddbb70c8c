namespace AnimationOrTween
{
	//=============================================
	// 미리 만들어둔 애니메이션 정보를 읽어서 만들어냄
	//=============================================

	/// <summary> 애니메이션 플레이 방향 정보 </summary>
	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction, and 0 toggles it.
		/// </summary>
		Reverse = -1, Toggle = 0, Forward = 1,
	}

	/// <summary> 애니메이션 재생을 트리거해주는 이벤트 </summary>
	public enum Trigger
	{
		/// <summary>
		/// Triggers are implicitly numbered from 0, so reordering them changes stored values.
		/// </summary>
		OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse,
	}

	/// <summary> 콜라이더나 위젯 등이 비활성화 되어있을때 애니메이션 처리 방식 </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2
	}

	/// <summary> 애니메이션 완료 후에 콜라이더 및 위젯을 비활성화 시킬 것인가 </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction, so -1 disables after a reverse play and 1 after a forward
		/// play.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
