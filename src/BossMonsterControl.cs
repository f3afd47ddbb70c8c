/*
 * Plays the boss's skeletal animations by clip name and spawns pooled effects when the animations
 * raise user triggers. BossMonster calls the Play methods for each attack, and the trigger handler
 * maps each trigger tag to an effect, places it and returns it to the scene pool after a delay.
 */
using UnityEngine;
using SmoothMoves;

public class BossMonsterControl : MonoBehaviour {

	// 	- boss_effect1 : 중심 맞을 때
	//	- boss_effect2 : 방패  맞을 때
	//	- boss_effect3 : 중심 공격 호출
	//	- boss_effect4 : 붙는 공격 호출
	//	- boss_effect5 : 나타날 때 호출
	//	- boss_effect6 : 위에서 호출
	//	- boss_effect7 : 아래에서 호출
	//	- boss_effect11 : 프로펠러 나타날 때 호출
	//	- boss_effect12 : 프로펠러 돌 때마다 호출
	//	- boss_effect14 : 심장 나타날 때 호출
	//	- boss_effect15 : 심장 좌로
	//	- boss_effect16 : 심장 우로
	
	public BoneAnimation m_BoneControl;
	bool m_TestMode = false;
	string m_TestAnim;

	/// <summary>
	/// Sets the renderer's sorting layer and order, registers the trigger handler and starts the
	/// idle loop.
	/// </summary>
	void Start () {
		m_BoneControl.mRenderer.sortingLayerName = "Player";
		m_BoneControl.mRenderer.sortingOrder = 1;
		m_BoneControl.RegisterUserTriggerDelegate( AttackTrigger );

		PlayIdleAnimation();
	}

	/// <summary>
	/// Called by the animation on each user trigger. A tag not listed leaves the control null, so
	/// nothing is spawned for it.
	/// </summary>
	public void AttackTrigger ( UserTriggerEvent trigger ) {

		BossRaidScene scene = BossRaidScene.Instance;
		AttackEffectControl control = null;
		EffectNumber nEffectNum = EffectNumber.Effect_1;
		bool isAttachBone = false;
		// Every effect is released after one second, except effects 15 and 16, which last 1.5
		// seconds.
		float delayTime = 1.0f;
		
		switch ( trigger.tag ) {
		case "boss_effect1":
			nEffectNum = EffectNumber.Effect_1;
			control = scene.GetEffectObject( EffectNumber.Effect_1 );
			break;
		case "boss_effect2":
			nEffectNum = EffectNumber.Effect_2;
			control = scene.GetEffectObject( EffectNumber.Effect_2 );
			break;
		case "boss_effect3":
			nEffectNum = EffectNumber.Effect_3;
			control = scene.GetEffectObject( EffectNumber.Effect_3 );
			break;
		case "boss_effect4":
			nEffectNum = EffectNumber.Effect_4;
			control = scene.GetEffectObject( EffectNumber.Effect_4 );
			break;
		case "boss_effect5":
			nEffectNum = EffectNumber.Effect_5;
			control = scene.GetEffectObject( EffectNumber.Effect_5 );
			break;
		case "boss_effect6":
			nEffectNum = EffectNumber.Effect_6;
			control = scene.GetEffectObject( EffectNumber.Effect_6 );
			break;
		case "boss_effect7":
			nEffectNum = EffectNumber.Effect_7;
			control = scene.GetEffectObject( EffectNumber.Effect_7 );
			break;
		case "boss_effect11":
			nEffectNum = EffectNumber.Effect_11;
			isAttachBone = true;
			control = scene.GetEffectObject( EffectNumber.Effect_11 );
			break;
		case "boss_effect12":
			nEffectNum = EffectNumber.Effect_12;
			isAttachBone = true;
			control = scene.GetEffectObject( EffectNumber.Effect_12 );
			break;
		case "boss_effect14":
			nEffectNum = EffectNumber.Effect_14;
			control = scene.GetEffectObject( EffectNumber.Effect_14 );
			isAttachBone = true;
			break;
		case "boss_effect15":
			nEffectNum = EffectNumber.Effect_15;
			delayTime = 1.5f;
			control = scene.GetEffectObject( EffectNumber.Effect_15 );
			isAttachBone = true;
			break;
		case "boss_effect16":
			nEffectNum = EffectNumber.Effect_16;
			delayTime = 1.5f;
			control = scene.GetEffectObject( EffectNumber.Effect_16 );
			isAttachBone = true;
			break;
		}

		if ( control != null ) {
			// Bone-attached effects are parented to the bone with unit scale and zero offset, so
			// they follow it; the rest are placed once at the bone's world position.
			if ( isAttachBone ) {
				control.transform.parent = GetBoneTransform( trigger.boneName );
				control.transform.localScale = Vector3.one;
				control.transform.localPosition = Vector3.zero;
				control.transform.rotation = trigger.boneTransform.rotation;
			}
			else {
				control.transform.position = trigger.boneTransform.position;
			}
			// The release callback returns the effect to the pool under the same number it was
			// taken with.
			control.DelayHide( delayTime, delegate() {
				scene.ReleaseEffectObject( nEffectNum, control );
			} );
		}
	}

	public void PlayIdleAnimation() {
		// When m_TestMode is set, each Play method returns without changing the animation.
		if ( m_TestMode ) return;
		m_BoneControl.Play("stand");
	}
	
	public void PlayReady1Animation() {
		if ( m_TestMode ) return;
		m_BoneControl.Play("attack1_ready");
	}
	
	/// <summary>
	/// The ready and punch clips are queued, followed by stand, so the boss falls back to idle on
	/// its own.
	/// </summary>
	public void PlayAttack1Animation() {
		if ( m_TestMode ) return;
		m_BoneControl.Play("attack1_ready");
		m_BoneControl.PlayQueued("attack1_punch");
		m_BoneControl.PlayQueued("stand");
	}

	public void PlayReady2Animation() {
		if ( m_TestMode ) return;
		m_BoneControl.Play("attack2_ready");
	}
	
	public void PlayAttack2Animation() {
		if ( m_TestMode ) return;
		m_BoneControl.Play("attack2_ready");
		m_BoneControl.PlayQueued("attack2_punch");
		m_BoneControl.PlayQueued("stand");
	}
	
	public void PlayReady3Animation() {
		if ( m_TestMode ) return;
		m_BoneControl.Play("attack3_ready");
	}
	
	public void PlayAttack3Animation() {
		if ( m_TestMode ) return;
		m_BoneControl.Play("attack3_ready");
		m_BoneControl.PlayQueued("attack3_punch");
		m_BoneControl.PlayQueued("stand");
	}

	/// <summary>
	/// There is no queued stand here; BossMonster calls PlayEndAttack4Animation after the area
	/// strikes to return the boss to idle.
	/// </summary>
	public void PlayAttack4Animation() {
		if ( m_TestMode ) return;
		m_BoneControl.Play("attack4_attack");
	}
	
	public void PlayEndAttack4Animation() {
		if ( m_TestMode ) return;
		m_BoneControl.Play("attack4_end");
		m_BoneControl.PlayQueued("stand");
	}

	public void PlayDeathAnimation() {
		if ( m_TestMode ) return;

		m_BoneControl.Play("death");
	}

	/// <summary>
	/// Used when AttackTrigger attaches effects to a bone, and used by BossMonster's
	/// GetBoneTransform.
	/// </summary>
	public Transform GetBoneTransform (string boneName) {
		return m_BoneControl.GetBoneTransform(boneName);
	}
	
	void Update () {
	}
}
