/*
 * Counts down the sub-quest refresh wait in a label once a second, and hides the popup when the
 * time runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RENLAVO.Language;

public class QuestRenewNoticePopup : MonoPopupBehaviour {

    public UILabel remainTimeLabel;

    public override void Start()
    {
        StartCoroutine(TimeRoutine());
    }

    IEnumerator TimeRoutine()
    {
        int refreshTime = ConfigManager.Instance.Option.refreshQuestSec;
        int curTime = (int)Time.realtimeSinceStartup;
        int lastTime = curTime;

        // Time is counted in whole seconds since startup. With refreshQuestSec 125, the label
        // first shows 2 and 5 as minutes and seconds, and the loop ends once 125 seconds have
        // passed.
        while(lastTime + refreshTime> curTime)
        {
             curTime = (int)Time.realtimeSinceStartup;
             SetTextLabel((lastTime + refreshTime) - curTime);
             yield return new WaitForSeconds(1.0f);
        }
        Hide();
    }

    void SetTextLabel(int time)
    {
        remainTimeLabel.text = string.Format(TextLoader.GetText("SUBQUEST_GIVEUP_TIME"), time / 60, time % 60);
    }

}
