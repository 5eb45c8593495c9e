/*
 * Maps each state to a callback built in Start. CallFor runs the mapped callback, and does nothing
 * before Start or for a state with no mapping.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public abstract class OStateMachineTransitionListener<T> : MonoBehaviour where T : struct
{
	protected IDictionary<T, Action> m_functionDictionary;

	protected abstract IDictionary<T, Action> Initialize();

	public virtual void Start()
	{

		m_functionDictionary = Initialize() ?? new Dictionary<T, Action>();

	}

	public void CallFor(T state)
	{
		if(m_functionDictionary == null)
			return;
		if (m_functionDictionary.ContainsKey(state))
		{
			m_functionDictionary[state]();
		}
	}
}
