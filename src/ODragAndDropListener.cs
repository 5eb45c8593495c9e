/*
 * Adapts the generic transition listener to drag-and-drop states. Subclasses on the same object
 * override only the hooks they need, and the machine calls those hooks as its state changes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public abstract class ODragAndDropListener : OStateMachineTransitionListener<ODragAndDrop.State>
{
    /// <summary>
    /// LOCKED gets no entry, so entering that state calls no hook, because CallFor skips unmapped
    /// states.
    /// </summary>
    protected override IDictionary<ODragAndDrop.State, Action> Initialize()
    {
        Dictionary<ODragAndDrop.State, Action> d = new Dictionary<ODragAndDrop.State, Action>();
        d.Add(ODragAndDrop.State.IDLE, OnIdle);
        d.Add(ODragAndDrop.State.DRAGSTARTING, OnDragStarting);
        d.Add(ODragAndDrop.State.DRAGSTART, OnDragStart);
        d.Add(ODragAndDrop.State.DRAGMOVING, OnDragMoving);
        d.Add(ODragAndDrop.State.DRAGIDLE, OnDragIdle);
        d.Add(ODragAndDrop.State.DRAGRELEASED, OnDragReleased);
        return d;
    }

    public virtual void OnIdle()
    {

    }

    public virtual void OnDragStarting()
    {

    }

    public virtual void OnDragStart()
    {

    }

    public virtual void OnDragIdle()
    {

    }

    public virtual void OnDragMoving()
    {

    }

    public virtual void OnDragReleased()
    {

    }
}
