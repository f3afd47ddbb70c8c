using UnityEngine;

namespace RENLAVO.Skill
{
	/// <summary>
    /// Skill class
	/// </summary>
    public abstract class Skill
	{
        /// <summary>
		/// To use Skill
		/// </summary>
        public abstract void OnAction();
        /// <summary>
		/// Get skill type
		/// </summary>
        public abstract SkillType GetSkillType();

        /// <summary>
        /// Whether to activate
        /// </summary>
        public bool m_IsActive = true;
        /// <summary>
        /// Skill play duration
        /// </summary>
        public float m_SkillTime { get; set; }
        /// <summary>
        /// Skill play time counter
        /// </summary>
        protected float m_TimeCounter { get; set; }
        /// <summary>
        /// AllowDuplicates
        /// </summary>
        public bool m_AllowDuplicates = true;

        /// <summary>
        /// Counts up only while active. When the count reaches m_SkillTime, OnAction runs once and
        /// the skill turns inactive, so later calls do nothing. A skill time of 0 fires on the
        /// first call.
        /// </summary>
        public virtual void Update()
        {
            if (!m_IsActive) return;

            m_TimeCounter += Time.deltaTime;

            if (m_TimeCounter >= m_SkillTime)
            {
                OnAction();
                m_IsActive = false;
            }
        }
    }
}
