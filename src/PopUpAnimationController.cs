/*
 * On Start, plays every clip of the attached Animator's controller by name, each from its own
 * coroutine. It uses unscaled time so the popup animates independently of Time.timeScale, and it
 * stops playback after each clip's length.
 */
using UnityEngine;
using System.Collections;

public class PopUpAnimationController : MonoBehaviour {
	
	private Animator anim;

	// Use this for initialization
	void Start()
	{
		anim = GetComponent<Animator>();
		anim.enabled = true;
		anim.updateMode = AnimatorUpdateMode.UnscaledTime;

		foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
		{
			StartCoroutine(PlayAnimOnce(clip));
		}
	}

	IEnumerator PlayAnimOnce(AnimationClip clip)
	{
		DDDebug.Log(clip.length.ToString());

		anim.Play(clip.name);
		yield return new WaitForSeconds(clip.length);
		anim.StopPlayback();
	}
}
