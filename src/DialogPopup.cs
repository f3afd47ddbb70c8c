/*
 * Plays a short intro of three text keys, typed out one character at a time. The skip button first
 * completes the current line and then moves to the next one. The popup hides at start if the intro
 * has already been read, and it marks the intro as read after the last line. The isEnd flag links
 * the typing coroutine to the button handler.
 */
using System.Collections;
using UnityEngine;
using Language = RENLAVO.Language;

public class DialogPopup : MonoPopupBehaviour
{
    public UIButton buttonSkip;
    public UILabel label;

    /// <summary>
    /// Position in labelNumber; TextReader uses its own local counter for characters.
    /// </summary>
    private int index = 0;
    private bool isEnd = false;

    private string[] labelNumber =
    {
      "START_INTRO_01",
      "START_INTRO_02",
      "START_INTRO_03"
    };
    protected override void Awake()
    {
        base.Awake();
        buttonSkip.onClick.Add(new EventDelegate(OnButtonSkip));
    }

    public override void Start()
    {
        if(DataManager<CharManager>.Instance.IsIntroRead == true)
        {
            Hide();
        }
        else
        {
            index = 0;
            SetUI();
        }


    }

    private void SetUI()
    {
        StartCoroutine(TextReader(Language.TextLoader.GetText(labelNumber[index])));
    }

    IEnumerator TextReader(string text)
    {
        // Turns the literal backslash-n sequences in the text table into real line breaks.
        text = text.Replace("\\n", "\n");
        int strLength = text.Length;
        int index = 0;
        isEnd = false;

        // Runs strLength+1 steps, from an empty label to the full text, so 3 characters take four
        // steps and about 0.4 seconds.
        while (index <= strLength)
        {
            label.text = text.Substring(0, index);
            index++;

            yield return new WaitForSeconds(0.1f);
        }

        isEnd = true;
    }

    private void OnButtonSkip()
    {
        if (isEnd == true)
        {
            // Increments before comparing, so pressing after the third line is complete goes past
            // index 2 and ends the intro.
            if (++index >= labelNumber.Length)
            {
                DataManager<CharManager>.Instance.IsIntroRead = true;
                Hide();
            }
            else
            {
                PlaySoundCloseButton();
                SetUI();
            }
        }
        else
        {
            PlaySoundCloseButton();
            // Stops the typing and shows the whole line at once, so that the next press advances.
            StopAllCoroutines();
            label.text = Language.TextLoader.GetText(labelNumber[index]).Replace("\\n", "\n");
            isEnd = true;
        }
    }
}
