using UnityEngine;

/// <summary>
/// Drives one drag cycle per touch: IDLE, DRAGSTARTING, DRAGSTART, DRAGIDLE, DRAGRELEASED, then
/// back to IDLE. LateUpdate checks the states in that order, so one frame can pass through several
/// of them.
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
public class ODragAndDrop : OStateMachine<ODragAndDrop.State>
{
    public static bool OneItemOnly = true;
    int _instanceDistanceThreshold = 3;
    PolygonCollider2D _polygonCollider;
    Vector2 _previousInputPosition;

    void Start()
    {

        _polygonCollider = GetComponent<PolygonCollider2D>();
    }

    protected override OStateMachineTransitionListener<State>[] InitializeListeners()
    {
        return GetComponents<ODragAndDropListener>();
    }

    //holds the reference to the dragged object
    public static ODragAndDrop HeldObject
    {
        get;
        set;
    }

    public enum State
    {
        IDLE,
        DRAGSTARTING,
        DRAGSTART,
        DRAGIDLE,
        DRAGMOVING,
        DRAGRELEASED,
        LOCKED
    }

    static bool _isTouchDown;
    static bool _hasTouchedDown;
    void Update()
    {
        // The flags are static, so the first piece updated each frame samples touch-down and every
        // other piece reuses that value. LateUpdate clears the flag so the next frame samples
        // again.
        if (!_hasTouchedDown)
        {
            _isTouchDown = OInputMgr.Instance.isTouchDown();
        }
        _hasTouchedDown = true;
    }

    void LateUpdate()
    {
        // With time stopped this returns before the flag is reset, so the touch-down sample stays
        // frozen until time resumes.
        if(Time.timeScale == 0)
            return;
        
        _hasTouchedDown = false;
        //check that current state is IDLE
        if (m_currentState == State.IDLE)
        {
            // The collider stays off while idle. It is switched on only for a touch within the
            // threshold, before the isSpriteTouch check below runs in this same frame.
            _polygonCollider.enabled = false;
            if (_isTouchDown)
            {
                // The Vector2 conversion drops z, so only x and y count toward the 3-unit
                // threshold.
                float distanceCheck = Vector2.Distance(OInputMgr.Instance.getTouchDownPos(), gameObject.transform.position);

                //make sure that the point whereby the mouse/touch is down is within 3 units
                if (distanceCheck < _instanceDistanceThreshold)
                {
                    //change the state to DRAGSTARTING                 
                    ChangeState(State.DRAGSTARTING);
                    _polygonCollider.enabled = true;
                }
            }
        }

        //the object was just clicked on
        if (m_currentState == State.DRAGSTARTING)
        {
            //check that holdObject is null and matches the current object that we are now dragging, also check that mouse is still down
            if ((!OneItemOnly || HeldObject == null) && OInputMgr.Instance.isTouch() && OInputMgr.Instance.isSpriteTouch(gameObject))
            {
                //sety the object that is being dragged to HeldObject
                HeldObject = this;
                
                //change the state to DRAGSTART                
                ChangeState(State.DRAGSTART);

            }
            else
            {
                ChangeState(State.IDLE);

            }



        }
        //variables were just set
        if (m_currentState == State.DRAGSTART)
        {
            
               // DRAGSTART lasts a single step. The piece goes to DRAGIDLE if the touch is still
               // on it, otherwise it is released at once.
               ChangeState(OInputMgr.Instance.isTouch() && OInputMgr.Instance.isSpriteTouch(gameObject) ? State.DRAGIDLE : State.DRAGRELEASED);
            

        }

        //Object was just clicked on and moved away or already was being dragged
        if ((m_currentState == State.DRAGIDLE) || (m_currentState == State.DRAGMOVING))
        {
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(OInputMgr.Instance.getTouchScreenPos().x, OInputMgr.Instance.getTouchScreenPos().y, 0f));

                // z is forced to 0 whatever the camera conversion returns.
                transform.position = new Vector3(pos.x, pos.y, 0f);
                
                if (OInputMgr.Instance.isTouchUp())
                {
                    ChangeState(State.DRAGRELEASED);
                }
                

            
            }

        }

        //mouse/touch was released
        if (m_currentState == State.DRAGRELEASED)
        {
            ChangeState(State.IDLE);
            // This is cleared after ChangeState, so OnIdle listeners still see this piece as
            // HeldObject.
            HeldObject = null;
        }

    }
}
