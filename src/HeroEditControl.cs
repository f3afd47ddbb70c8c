/*
 * Holds a bone animation and four part-texture arrays, logs the animation at Start, and plays its
 * "idle" clip on request.
 */
using UnityEngine;

public class HeroEditControl : MonoBehaviour
{
	public SmoothMoves.BoneAnimation m_boneHeroController;

	public Texture[] m_texHead;	
	public Texture[] m_texBody;	
	public Texture[] m_texShield;	
	public Texture[] m_texWeapon;	

	void Start()
	{
		DDDebug.Log(m_boneHeroController);
    }

    public void PlayIdleAnimation()
    {
        m_boneHeroController.Play("idle");
    }

    // Update is called once per frame
    void Update()
	{
	}
}
