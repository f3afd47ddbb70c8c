using UnityEngine;
using RENLAVO.Language;
using RENLAVO.Table;


/// <summary>
/// MonoBehaviour with an empty constructor and empty Unity callbacks; it holds no reward data.
/// </summary>
public class DungeonRewardUIData : MonoBehaviour {

	public DungeonRewardUIData()
	{
		

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
