/*
 * Gates the backdoor menu: after setPassed(true), each showBackdoor call instantiates a new menu
 * canvas; until then it opens the password dialog, reusing one already created.
 */
using UnityEngine;

public class OGBackdoorMgr : Singleton<OGBackdoorMgr>
{
    private bool isPassed = false;
    private GameObject m_passwordDialog;

    public void showBackdoor()
    {
        if (isPassed)
        {
            // display back door
            Instantiate(Resources.Load("Prefabs/BackdoorCanvas"));
        }
        else
        {
            if (m_passwordDialog == null)
            {
                m_passwordDialog = Instantiate(Resources.Load("Prefabs/PasswordDialog")) as GameObject;
            }
        }
    }

    public void setPassed(bool pass)
    {
        this.isPassed = pass;
    }
}
