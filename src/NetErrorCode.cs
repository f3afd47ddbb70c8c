/// <summary>
/// The codes are grouped by hundreds. A group is named by the region it sits in, not by its numeric
/// range.
/// </summary>
public enum NetErrorCode
{
	#region SystemCheck (100 ~ 199)
	/// <summary>
	/// 서버 점검 중 
	/// </summary>
	SERVICE_MAINTENANCE		        = 100,
	/// <summary>
	/// 업데이트 필요
	/// </summary>
	REQUIRE_UPDATE			        = 101,
	/// <summary>
	/// 세션이 만료됨 
	/// </summary>
	SESSION_EXPIRED			        = 110,
	/// <summary>
	/// 넷 끊으면서 로그인된 회원정보와 플랫폼 회원정보가 다를 때
	/// </summary>
	SESSION_MISMATCH		        = 111,
	/// <summary>
	/// 성공
	/// </summary>
	SUCCESS					        = 200,

	#endregion

	#region RequestError (300 ~ 399)
	/// <summary>
	/// 잘못된 요청 
	/// </summary>
	INVALID_REQUEST			        = 301,
	/// <summary>
	/// 유효하지 않은 데이터
	/// </summary>
	INVALID_DATA			        = 302,

	#endregion
	
	#region Database (400 ~ 499)
	/// <summary>
	/// DB 쪽에서 오류 발생
	/// </summary>
	DB_FAILED				        = 311,
	/// <summary>
	/// Redis에서 오류 발생
	/// </summary>
	CACHE_FAILED			        = 321,
	/// <summary>
	/// 유저 데이터 없음 
	/// </summary>
	USER_DATA_NOT_EXIST		        = 351,
	/// <summary>
	/// 게임 데이터 없음 
	/// </summary>
	GAME_DATA_NOT_EXIST		        = 361,
	/// <summary>
	/// star가 모자름 
	/// </summary>
	LACK_STAR				        = 402,
	/// <summary>
	/// gold가 모자름 
	/// </summary>
	LACK_GOLD				        = 403,
	/// <summary>
	/// 재료가 모자름 
	/// </summary>
	LACK_MATERIAL			        = 404,
	/// <summary>
	/// 이미 산 물건
	/// </summary>
	ALREADY_BUY				        = 411,
	/// <summary>
	/// 인벤토리가 가득 찼을 때
	/// </summary>
	ALREADY_FULL			        = 412,
	/// <summary>
	/// 레벨 갱신 불가
	/// </summary>
	ALREADY_MAX_LEVEL		        = 413,
	/// <summary>
	/// 중복된 닉네임
	/// </summary>
	NICKNAME_EXIST			        = 414,
	/// <summary>
	/// 닉네임 규칙
	/// </summary>
	NICKNAME_CONDITION		        = 415,
	/// <summary>
	/// 게임업 (무기 고정 등)제한
	/// </summary>
	LOCK_UP                         = 421,
	#endregion
	
	#region Game (500 ~ 599)
	/// <summary>
	/// 서버 내부 에러 
	/// </summary>
	UNEXPECTED				= 500,
	/// <summary>
	/// 해당 노드에 올라설 수 없는 조건 
	/// </summary>
	NOT_ENOUGH_CONDITION = 501,
	#endregion
    #region hive
    /// <summary>
    /// Codes from 600 upward come from Hive SDK failures.
    /// </summary>
    HIVE_UNEXPECTED = 600,
    HIVE_AUTH_FAIL = 601,
    HIVE_DENIED = 602,
    HIVE_DB_ERROR = 603,
    HIVE_INVALID_GAME_INDEX = 604,
    HIVE_UNKNOWN_ERROR = 605,
    #endregion
}
