/*
 * Temporary speed boost for a cart: Init saves the cart's current speed and applies the fever
 * speed at once, and when the base Update timer reaches m_SkillTime, OnAction restores the saved
 * speed.
 */
using UnityEngine;

namespace RENLAVO.Skill
{
    /// <summary>
    /// Speed up skill
    /// </summary>
    public class SkillSpeedUp : Skill
    {
        public Cart m_Receiver { get; set; } /// Cart to give the skill(attach)
        public float m_FeverSpeed { get; set; } /// Speed after the fever
        public float m_OriginSpeed { get; set; } /// original speed

        public void Init(Cart receiver, float skillTime, float feverSpeed)
        {
            m_Receiver = receiver;
            m_FeverSpeed = feverSpeed;
            m_SkillTime = skillTime;
            // Read before the next line overwrites it, or OnAction would restore the fever speed.
            m_OriginSpeed = (float)receiver.m_MoveSpeed;
            m_Receiver.m_MoveSpeed = feverSpeed;
        }

        public override void OnAction()
        {
            m_Receiver.m_MoveSpeed = m_OriginSpeed;
        }

        public override SkillType GetSkillType()
        {
            return SkillType.SpeedUp;
        }
    }
}
