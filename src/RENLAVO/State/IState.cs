using System;
using UnityEngine;

namespace RENLAVO.State
{
	/// <summary>
	/// To making State 
	/// First, Implement IState interface
	/// 	1. Create State Enum
	/// 	2. Create State Factory
	/// Second, Inherit StateMgr
	/// </summary>
	public interface IState<T, StateType> where T : MonoBehaviour
	{
		/// <summary>
		/// OnEnter and OnExit bracket each state change, and OnExcute runs while the state is
		/// current.
		/// </summary>
		void OnEnter(T owner);
		void OnExit(T owner);
		void OnExcute(T owner);

		/// <summary>
		/// This returns the enum value that identifies the state.
		/// </summary>
		StateType GetState();
	}
	
}
