/*
 * Base class for component state machines. Awake collects the listeners once, and ChangeState
 * stores the new state and then calls every listener's CallFor with it, even when the state has
 * not changed.
 */
using UnityEngine;
public abstract class OStateMachine<T> : MonoBehaviour where T : struct
{

    public T m_currentState;

    protected OStateMachineTransitionListener<T>[] _listeners;

    public virtual void Awake()
    {
        _listeners = InitializeListeners() ?? new OStateMachineTransitionListener<T>[0];


    }

    protected virtual OStateMachineTransitionListener<T>[] InitializeListeners()
    {
        return null;
    }



    public void ChangeState(T toState)
    {
        m_currentState = toState;

        foreach (var listener in _listeners)
        {
            listener.CallFor(toState);
        }
    }
}
