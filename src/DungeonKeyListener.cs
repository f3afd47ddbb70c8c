/*
 * Keeps a shared static flag that is true while this widget is pressed, and clears it once 0.1
 * seconds pass without a new press event.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class DungeonKeyListener : MonoBehaviour {


	public static bool isKeyPressed = false;
	float time = 0f;

	void Awake()
	{
		isKeyPressed = false;
		time = 0f;
	}

	void OnPress(bool isPress)
	{
		isKeyPressed = isPress;
		time = 0f;
	}
	void FixedUpdate()
	{
		time += Time.deltaTime;
		
		if (time > 0.1f) 
		{
			OnPress(false);
		}
	}
}
