/*
 * Totem copies a serialized TotemData into its HP and type through SetTotem, which also fetches
 * the Animator, so SetTotem must run before any damage. SetDamage lowers HP, refreshes the
 * optional HP bar and plays a hit or crash-hit trigger. The totem enters the crashed state at 10%
 * of max HP and plays death at zero.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TotemData
{
    public TotemType Type;
    public int Hp;
    public Vector3 TotemPosition;
}

public class Totem : MonoBehaviour
{
    public int MaxHp;
    public int CurrentHp;
    public Vector3 PositionVector;
    public TotemType Type;

    public bool isCrashed = false;
    public SpriteRenderer totemRenderer;
    public Animator totemAnimator;

    [SerializeField]
    public HpBar m_HpBar;

    public void SetTotem(TotemData data)
    {
        MaxHp = data.Hp;
        CurrentHp = data.Hp;
        // Only x and y are kept; z becomes 0.
        PositionVector = new Vector3(data.TotemPosition.x, data.TotemPosition.y);
        Type = data.Type;

        isCrashed = false;

        totemRenderer = GetComponent<SpriteRenderer>();
        totemAnimator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        // A re-enabled totem restarts at full HP, but isCrashed is only cleared by SetTotem.
        CurrentHp = MaxHp;
    }

    public int SetDamage(int damage)
    {
        CurrentHp -= damage;
        RefreshHpBar();

        if (!isCrashed)
            PlayDamage();
        else PlayCrashHit();

        // Example: with MaxHp 100, HP falling to 10 gives 10/100 = 0.1, which passes, so the same
        // hit sets both the hit and crash triggers.
        if ((float)CurrentHp / (float)MaxHp <= 0.1f && !isCrashed)
        {
            isCrashed = true;
            PlayCrash();
        }

        // Damage after death drives HP below zero again, so each later call repeats OnDie.
        if (CurrentHp <= 0)
        {
            CurrentHp = 0;
            OnDie();
        }
        return CurrentHp;
    }

    IEnumerator OnDamage()
    {
        yield return new WaitForSeconds(0.1f);
        totemAnimator.SetTrigger("hit");

    }

    public void PlayDamage()
    {
        totemAnimator.SetTrigger("hit");

    }

    public void PlayCrash()
    {
        totemAnimator.SetTrigger("crash");
    }

    public void PlayCrashHit()
    {
        totemAnimator.SetTrigger("crashhit");
    }

    public void PlayDie()
    {
        totemAnimator.SetTrigger("die");
    }

    public void OnVitalize()
    {
        totemAnimator.SetTrigger("vitalize");
    }


    public void OnDie()
    {
        totemAnimator.SetTrigger("die");

        if (m_HpBar != null)
            m_HpBar.gameObject.SetActive(false);
    }

    ///<summary>
    /// Hp Bar
    ///</summary>
    private void RefreshHpBar()
    {
        if (m_HpBar != null)
        {
            int max = this.MaxHp;
            // Skips the update when MaxHp is 0, which would otherwise divide by zero.
            if (max == 0) return;
            float cur = (float)CurrentHp / (float)max;
            m_HpBar.SetProgress(cur);
        }
    }
}
