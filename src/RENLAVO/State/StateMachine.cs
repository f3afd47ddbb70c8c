/*
 * Generic state machine driven from outside: ChangeState runs the old state's OnExit, records that
 * state as previous, then runs the new state's OnEnter; Update forwards OnExcute to the current
 * state unless pauseStage is set. Every callback gets m_Owner, which must be assigned first.
 */
using UnityEngine;
using RENLAVO.State;
using RENLAVO.State.CartState;

namespace RENLAVO.State
{
    /// <summary>
    /// 상태머신
    /// </summary>
    public class StateMachine<T, StateType>
        where T : MonoBehaviour
    {
        public IState<T, StateType> m_CurState; // 현재 상태
        public IState<T, StateType> m_PrevState; // 이전 상태
        /// <summary>
        /// Can be set from outside but read only here; each state callback receives this value as
        /// its owner.
        /// </summary>
        public T m_Owner { private get; set; } // 소유자

        public bool pauseStage { get; set; }

        public StateMachine() { }

        public StateMachine(T owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// newState must not be null, because OnEnter is called on it straight away; passing the
        /// current state again runs its OnExit and OnEnter and makes it the previous state too.
        /// </summary>
        public void ChangeState(IState<T, StateType> newState)
        {
            if (m_CurState != null)
            {
                m_CurState.OnExit(m_Owner);
            }

            m_PrevState = m_CurState;
            m_CurState = newState;
            m_CurState.OnEnter(m_Owner);
        }

        public void Update()
        {
            // While paused, the current state is not ticked, but ChangeState still works.
            if(pauseStage)
            {
                return;
            }

            if (m_CurState != null)
            {
                m_CurState.OnExcute(m_Owner);
            }
        }
    }

}
