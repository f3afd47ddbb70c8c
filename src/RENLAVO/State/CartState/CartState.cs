/*
 * Four Cart states that share one interface: each is created once on first access to its Instance
 * and then reused, so they hold no per-cart data and act only through the owner passed in. Each
 * state reports its own State value through GetState. Idle starts the cart on a key press. Run
 * updates the owner's m_KeepMoving from the left mouse button on every tick and then calls
 * MoveProcess. Victory and Death do nothing when entered, ticked or left.
 */
using UnityEngine;
using RENLAVO.State;
using RENLAVO.State.CartState;

namespace RENLAVO.State.CartState
{
    public class VictoryState : IState<Cart, State>
    {
        /// <summary>
        /// Null until Instance is first read; the getter then creates it and returns the same
        /// object from then on.
        /// </summary>
        private static VictoryState m_Instance;

        public static VictoryState Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new VictoryState();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Every callback is empty, so entering Victory leaves the cart exactly as the previous
        /// state's OnExit left it.
        /// </summary>
        public void OnEnter(Cart owner)
        {
        }

        public void OnExit(Cart owner)
        {

        }

        public void OnExcute(Cart owner)
        {
        }

        public State GetState()
        {
            return State.Victory;
        }
    }

    public class IdleState : IState<Cart, State>
    {
        private static IdleState m_Instance;

        public static IdleState Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new IdleState();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Each entry into Idle calls SetIdleAnim on the owner, including re-entry from Idle
        /// itself.
        /// </summary>
        public void OnEnter(Cart owner)
        {
            owner.SetIdleAnim();
        }

        public void OnExit(Cart owner)
        {

        }

        public void OnExcute(Cart owner)
        {
            // A time scale below 0.1 counts as paused, so input is ignored then; for example, 0.05
            // is ignored and 1.0 is not.
            if (Time.timeScale < 0.1f)
                return;

            // A key press starts the cart only outside revive mode, and while the config test loop
            // is ON it never starts.
            if (DungeonKeyListener.isKeyPressed && !owner.m_bReviveMode)
            {
                if (ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON)
                {
                    return;
                }
                owner.StartMoving();
            }
        }

        public State GetState()
        {
            return State.Idle;
        }
    }

    public class RunState : IState<Cart, State>
    {
        private static RunState m_Instance;

        public static RunState Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new RunState();
                }
                return m_Instance;
            }
        }

        public void OnEnter(Cart owner)
        {
            owner.SetRunAnim();
        }

        public void OnExit(Cart owner)
        {

        }

        public void OnExcute(Cart owner)
        {
            // Only a held left button keeps m_KeepMoving true; on the release frame and with no
            // button down it becomes false.
            if (Input.GetMouseButton(0))
            {
                owner.m_KeepMoving = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                owner.m_KeepMoving = false;
            }
            else
            {
                owner.m_KeepMoving = false;
            }

            // MoveProcess is called on every tick whether or not the button is held, with the flag
            // just set.
            owner.MoveProcess();
        }

        public State GetState()
        {
            return State.Run;
        }
    }

    public class DeathState : IState<Cart, State>
    {
        private static DeathState m_Instance;

        public static DeathState Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new DeathState();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Death has no callbacks, so the cart stays put until something outside calls ChangeState.
        /// </summary>
        public void OnEnter(Cart owner)
        {
        }

        public void OnExit(Cart owner)
        {

        }

        public void OnExcute(Cart owner)
        {
        }

        public State GetState()
        {
            return State.Death;
        }
    }
}
