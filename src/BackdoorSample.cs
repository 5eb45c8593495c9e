/*
 * Registers debug and control entries with OGBackdoorMethodList's delegate handler when the
 * component starts, then asks OGBackdoorMgr to show its panel.
 */
using UnityEngine;


public class BackdoorSample : MonoBehaviour
{
    void Start()
    {
        OGBackdoorMethodList.Instance.m_delegateHandler += this.debug_thisIsBackdoorSample1;

        // Each += appends another entry to the delegate's invocation list, so this method is in it
        // five times and runs five times per invocation.
        OGBackdoorMethodList.Instance.m_delegateHandler += this.control_thisIsBackdoorSample2;
        OGBackdoorMethodList.Instance.m_delegateHandler += this.control_thisIsBackdoorSample2;
        OGBackdoorMethodList.Instance.m_delegateHandler += this.control_thisIsBackdoorSample2;
        OGBackdoorMethodList.Instance.m_delegateHandler += this.control_thisIsBackdoorSample2;
        OGBackdoorMethodList.Instance.m_delegateHandler += this.control_thisIsBackdoorSample2;

        OGBackdoorMgr.Instance.showBackdoor();
    }

    void Update()
    {

    }

    string debug_thisIsBackdoorSample1()
    {
        return "Sample1 return string";
    }

    string control_thisIsBackdoorSample2()
    {
        return "Sample2 return string";
    }

}
