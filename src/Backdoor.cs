/*
 * Draws a full-screen IMGUI debug menu: a scrollable result label, an EXIT button, then one button
 * per method in the OGBackdoorMethodList singleton's delegate. Pressing a button invokes its
 * method and shows the returned text in the label; methods whose names contain control_ also close
 * the menu. Touch drags handled in Update move the scroll position that OnGUI uses.
 */
using UnityEngine;
using System;
using System.Linq;

public class Backdoor : MonoBehaviour
{
    public bool m_display = false;

    private int BOX_MARGIN = 10;
    private int BUTTON_HEIGHT = 30;

    private string DEBUG_HEADER = "debug_";
    private string CONTROL_HEADER = "control_";

    private string m_label = string.Empty;
    private Vector2 m_scrollPosition = Vector2.zero;
    private Vector2 m_subscrollPosition = Vector2.zero;

    void Start()
    {
        // Rows are a tenth of the screen, by integer division: a camera 1920 pixels high gives
        // 192-pixel rows.
        BUTTON_HEIGHT = Camera.main.pixelHeight / 10;
    }

    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        Touch touch = Input.touches[0];
        if (touch.phase == TouchPhase.Moved)
        {
            // Scales the drag by frame time over touch time, e.g. 0.016 / 0.032 = 0.5 turns a
            // 20-pixel drag into 10; zero, NaN or infinite ratios fall back to 1.
            float fDeltaTime = Time.deltaTime / touch.deltaTime;
            if (fDeltaTime == 0 || Single.IsNaN(fDeltaTime) || Single.IsInfinity(fDeltaTime))
                fDeltaTime = 1f;

            Vector2 v2 = touch.deltaPosition * fDeltaTime;

            m_scrollPosition.y += v2.y;
        }
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle(GUI.skin.button);
        style.fontSize = 32;

        GUIStyle displayLabel = new GUIStyle(GUI.skin.label);
        displayLabel.fontSize = 32;
        if (Application.isEditor)
        {
            style.fontSize = 20;
            displayLabel.fontSize = 18;
        }

        // A null delegate means no methods are registered, so no method rows are drawn.
        int numOfMethods = (Singleton<OGBackdoorMethodList>.Instance.m_delegateHandler == null)
                        ? 0
                        : Singleton<OGBackdoorMethodList>.Instance.m_delegateHandler.GetInvocationList().Length;

        GUI.skin.scrollView = GUI.skin.box;

        // Content holds numOfMethods + 3 rows of button plus margin: with 192-pixel rows and 2
        // methods, 10 + 202 * 5 = 1020 pixels.
        m_scrollPosition = GUI.BeginScrollView(
        new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight),
            m_scrollPosition,
            new Rect(0, 0, 0, BOX_MARGIN + (BUTTON_HEIGHT + BOX_MARGIN) * (numOfMethods + 3)));


        // The view is a fifth of the screen tall over content that is a full screen tall, so long
        // results scroll inside the label area above EXIT.
        m_subscrollPosition = GUI.BeginScrollView(
        new Rect(BOX_MARGIN * 2, BOX_MARGIN, Camera.main.pixelWidth - BOX_MARGIN * 5, Camera.main.pixelHeight / 5),
            m_subscrollPosition,
            new Rect(BOX_MARGIN * 2, BOX_MARGIN, Camera.main.pixelWidth - BOX_MARGIN * 7, Camera.main.pixelHeight));
        GUI.Box(new Rect(BOX_MARGIN * 2, BOX_MARGIN, Camera.main.pixelWidth - BOX_MARGIN * 7, Camera.main.pixelHeight), m_label, displayLabel);
       
        GUI.EndScrollView();

        // EXIT is row 2, at y = 10 + 202 * 2 = 414 with 192-pixel rows; method rows start at row
        // 3.
        if (GUI.Button(new Rect(BOX_MARGIN * 2, BOX_MARGIN + (BUTTON_HEIGHT + BOX_MARGIN) * 2, Camera.main.pixelWidth - BOX_MARGIN * 5, BUTTON_HEIGHT), "EXIT", style))
        {
            m_display = false;
            Destroy(this.gameObject);
        }

        for (int i = 0; i < numOfMethods; i++)
        {
            Delegate[] dels = Singleton<OGBackdoorMethodList>.Instance.m_delegateHandler.GetInvocationList();

            bool needClosed = dels[i].Method.Name.Contains(CONTROL_HEADER);

            if (GUI.Button(new Rect(BOX_MARGIN * 2, BOX_MARGIN + (BUTTON_HEIGHT + BOX_MARGIN) * (i + 3), Camera.main.pixelWidth - BOX_MARGIN * 5, BUTTON_HEIGHT), debugFilter(dels[i].Method.Name), style))
            {
                // Called with no arguments; the string it returns fills the label.
                object result = dels[i].DynamicInvoke(null);

                m_label = result.ToString();

                if (needClosed)
                {
                    m_display = false;
                    Destroy(this.gameObject);
                }
            }
        }
        GUI.EndScrollView();
    }

    /// <summary>
    /// Cuts everything through the first debug_, then through the first control_, so debug_DumpInfo
    /// is labelled DumpInfo.
    /// </summary>
    private string debugFilter(string methodName)
    {
        if (methodName.Contains(DEBUG_HEADER))
        {
            methodName = methodName.Substring(methodName.IndexOf(DEBUG_HEADER) + DEBUG_HEADER.Length);
        }
        if (methodName.Contains(CONTROL_HEADER))
        {
            methodName = methodName.Substring(methodName.IndexOf(CONTROL_HEADER) + CONTROL_HEADER.Length);
        }
        return methodName;
    }
}
