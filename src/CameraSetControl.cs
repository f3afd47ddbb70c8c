using UnityEngine;
using System.Collections;

public class CameraSetControl : MonoBehaviour {

	public enum GAME_TYPE
	{
		NORMAL_GAME,
		BOSS_RAID
	}

	public  GAME_TYPE m_eGameType;
	private float fDefaultOrthoSize = 4.5f;

	/// <summary>
	/// On a 1920x1080 screen the size stays at the default: 1080 / 120 / 9 * 4.5 = 4.5. Taller
	/// screens get a larger size.
	/// </summary>
	void Awake () 
	{
		if( m_eGameType == GAME_TYPE.BOSS_RAID )
		{
			fDefaultOrthoSize = 5.5f;
		}
		else
		{
			//일반 게임은 사이즈 9
			fDefaultOrthoSize = 4.5f;
		}

		//기본화면에 대한 세로비율은 9 / 16 입니다.
		//새로운 화면에 대한 비율로 사이즈를 수정하여 화면 전체를 보여줍니다.
		Camera.main.orthographicSize = Screen.height / ( Screen.width / 16f ) / 9f * fDefaultOrthoSize;
  
		DDDebug.Log(Screen.width + "x" + Screen.height );
		
		DDDebug.Log( "Camera.main.orthographicSize : " + Camera.main.orthographicSize );
	}


	/// <summary>
	/// 몬스터 death 뎀지 받으면 카메라 이벤트
	/// </summary>
	public void DamageEffect()
	{
		// Only shakes when the parent is named CameraRoot. A parent must exist.
		if( gameObject.transform.parent.name == "CameraRoot" )
		{
			gameObject.transform.parent.GetComponent<Animation>().Play( "camroot_shaking");
		}
	}

	private IEnumerator StopGamePlay()
	{
		Time.timeScale = 0.001f;
		yield return new WaitForSeconds( 0.0001f );
		Time.timeScale = 1;
	}
}
