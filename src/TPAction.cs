/*
 * Pops an object in and throws it along an arc to destPos in local space. Start zeroes the scale
 * and tweens it from 0.1 to 1.4 over 0.2 seconds; minusScale then tweens it back to 1 and waits
 * 0.3 real seconds before StartMove. The object then follows a parabola for playTime seconds of
 * real time while fading out, after which actionComplete runs and the object is destroyed. destPos
 * must be set before Start.
 */
using System.Collections;
using UnityEngine;

public class TPAction : MonoBehaviour
{
    //引数 目的地 
    public Vector3 destPos;

    public delegate void ActionCompelet();

    //目的地に行った時反映させたい動作
    public ActionCompelet actionComplete { private get; set; }

    private Vector3 startPos;
    private float timer;
    float fv_X;
    float fv_Y;
    float height;
    float fg;
    float endTime;
    bool isMove = false;

    private float playTime = 0.3f;  //動くプレイ時間

    void Start()
    {
        startPos = transform.localPosition;

        gameObject.transform.localScale = new Vector3(0, 0, 0);

        // Gravity scales with the vertical distance, and fv_Y is chosen so the curve reaches
        // destPos.y at playTime. With a rise of 10 and playTime 0.3, fg is 300 and fv_Y about
        // 78.3, and 78.3 * 0.3 - 0.5 * 300 * 0.09 = 10. A zero rise gives a straight line.
        fg = 30 * (destPos.y - startPos.y);
        fv_Y = (destPos.y - startPos.y) / playTime + 0.5f * fg * playTime;
        fv_X = (destPos.x - startPos.x) / playTime;

        TweenScale scale = gameObject.AddComponent<TweenScale>();
        scale.from = new Vector3(0.1f, 0.1f, 1);
        scale.to = new Vector3(1.4f, 1.4f, 1);
        scale.duration = 0.2f;
        scale.SetOnFinished(() => 
        {
            StartCoroutine(minusScale());
        });

    }

    void Update()
    {
        if (isMove == true)
        {
            MoveAction();
        }
    }

    //プレイが始まる
    void StartMove()
    {
        isMove = true;

        TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
        alpha.from = 1;
        alpha.to = 0;
        alpha.duration = playTime;
    }

    //動きプレイ時間に沿って進行
    void MoveAction()
    {
        // RealTime.deltaTime keeps the flight moving while timeScale is 0.
        timer += RealTime.deltaTime;

        //プレイ時間が終わったらアクションを終了する 
        if (timer > playTime)
        {
            isMove = false;
            if (actionComplete != null)
            {
                actionComplete();
            }

            Destroy(gameObject);

            return;
        }
        float xx = startPos.x + fv_X * timer;
        float yy = startPos.y + fv_Y * timer - 0.5f * fg * (timer * timer);

        transform.localPosition = new Vector3(xx, yy, 0);
    }

    IEnumerator minusScale()
    {
        float dealyTime = 0.3f;
        TweenScale scale = gameObject.AddComponent<TweenScale>();
        scale.from = new Vector3(1.4f, 1.4f, 1);
        scale.to = new Vector3(1, 1, 1);
        scale.duration = 0.1f;
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(dealyTime));
        StartMove();
    }

    /// <summary>
    /// Nested copy of the real-time wait; minusScale resolves CoroutineUtil to this class.
    /// </summary>
    public static class CoroutineUtil
    {
        public static IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }
    }
}
