/*
 * Help/notice popup whose enter button opens the tomb map and then destroys this popup.
 */
using UnityEngine;

public class TombHelpPopup : MonoPopupBehaviour 
{

	public UIButton enterBtn;

	void Awake()
	{
		if(enterBtn != null)
		{
			enterBtn.onClick.Clear ();
			enterBtn.onClick.Add (new EventDelegate (OnBtnEnter));
		}
	}

	public void OnBtnEnter()
	{
		TombMapview.Create<TombMapview> ("Prefab/ScenePrefab/TombRob/UITombScroll", FindObjectOfType<UIRoot> ().transform);

		DDResource.Destroy (this.gameObject);
	}
}
