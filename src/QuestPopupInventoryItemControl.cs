/*
 * Holds the widgets of one inventory row in a quest popup. At Start the button label gets fixed
 * text, SetOutline turns the outline sprite on or off, and GetItemList returns the row's own list
 * rather than a copy, so changes made by callers show up here.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestPopupInventoryItemControl : MonoBehaviour
{
	#region 데이터 자료형 Public

	public UISprite m_Icon;
	public UILabel m_NameLabel;
	public UILabel m_CountLabel;
	public UILabel m_ButtonLabel;
	public UIButton m_DealButton;
	public UIButton m_SelectButton;
	public UISprite m_Outline;
	
	#endregion // 데이터 자료형 Public

	#region 데이터 자료형 Private

	RENLAVO.Table.StageInfoTableInfo m_DungeonTable;
	
	List<SimpleItemInfo> m_ItemList = new List<SimpleItemInfo>();

	#endregion // 데이터 자료형 Private

	#region 라이프사이클

	// Use this for initialization
	void Start ()
	{
		m_ButtonLabel.text = "거래하기";
	}

	#endregion // 라이프사이클

	public void SetOutline(bool visible)
	{
		m_Outline.enabled = visible;
	}
	
	public List<SimpleItemInfo> GetItemList()
	{
		return m_ItemList;
	}
}
