/*
 * Fills up to ten TombSlot children from a list of tomb entries and hides the slots that have no
 * entry. tombSlot needs at least ten elements, and entries past the tenth are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class TombListSlot : MonoBehaviour {

    public TombSlot[] tombSlot;

    public void SetInfo(List<TombMapUIData> tombData)
    {
        TombMapUIData[] dataArray = tombData.ToArray();
        for (int i = 0; i < 10; ++i)
        {
            if (i < dataArray.Length)
            {
                tombSlot[i].gameObject.SetActive(true);
                tombSlot[i].SetInfo(dataArray[i]);
            }
            else
            {
                tombSlot[i].gameObject.SetActive(false);
            }
        }
    }
}
