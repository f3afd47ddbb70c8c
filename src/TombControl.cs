using UnityEngine;

///<summary> 무덤 컨트롤 클래스 </summary>
public class TombControl : MonoBehaviour, ObjectPoolData
{
    public SpriteRenderer m_TombSprite;

    /// <summary> 오브젝트 풀에서 호출될 메소드 </summary>
    public void OnActive()
    {
        // Pool activation only toggles the GameObject; the sprite keeps whatever was last set.
        gameObject.SetActive(true);
    }
    /// <summary> 오브젝트 풀에서 호출될 메소드 </summary>
    public void OnDeactivate()
    {
        gameObject.SetActive(false);
    }
}
