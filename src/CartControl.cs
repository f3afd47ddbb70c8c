/*
 * Drives a cart's SmoothMoves bone animation by clip name, with one public method per clip. Start
 * begins on idle. The damage variant queues a return to run or idle, depending on which was
 * playing. ChangeAvoidFace must be run as a coroutine: it swaps one atlas texture, waits one
 * second, then restores the "eye" bone texture.
 */
using UnityEngine;
using System.Collections;

public class CartControl : MonoBehaviour {
	
	public SmoothMoves.BoneAnimation m_CartBoneControl;
	private bool m_bAniTest = false;
	
	void Start () {
		this.PlayIdleAnimation();
	}
	
	
	
	
	public void PlayDamageAnimation()
	{
		string queueAni = string.Empty;
		
		// This check must run before Play("damage") replaces the current clip, or it would no
		// longer see "run" as playing.
		if(m_CartBoneControl.IsPlaying("run"))
		{
			queueAni = "run";
		}
		else
		{
			queueAni = "idle";
		}
		
		m_CartBoneControl.Play("damage");
		m_CartBoneControl.PlayQueued(queueAni);

	}
	
	public void PlayOnlyDamageAnimation()
	{
		m_CartBoneControl.Play("damage");
	}


	public void PlayIdleAnimation()
	{
		m_CartBoneControl.Play("idle");
	}	
	
	public void PlayDeathAnimation()
	{
		m_CartBoneControl.Play("death");
	}
	
	public void PlayWalkAnimation()
	{
		m_CartBoneControl.Play("run");
	}
		
	public void PlayFailAnimation()
	{
		m_CartBoneControl.Play("fail");
	}
	

	public void PlaySuccessAnimation()
	{
		m_CartBoneControl.Play("success");
	}
    public IEnumerator ChangeAvoidFace()
    {
        m_CartBoneControl.SwapTexture("merchant_Atlas", "mer_02", "merchant_Atlas", "mer_03");
        yield return new WaitForSeconds(1f);
        m_CartBoneControl.RestoreBoneTexture("eye");
    }
	void Update () {
	}

}
