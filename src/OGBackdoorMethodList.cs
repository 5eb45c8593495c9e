/*
 * Singleton holding the multicast delegate of parameterless string methods the backdoor menu
 * lists.
 */
using UnityEngine;


public class OGBackdoorMethodList : Singleton<OGBackdoorMethodList>
{
    public delegate string Delegater();
    public Delegater m_delegateHandler;
}
