/*
 * Shows smoothed frame time, frame rate and the lowest average frame rate in a black label at the
 * top left. Update smooths the frame time, and OnGUI samples it into a 20-slot ring buffer. OnGUI
 * lowers the minimum whenever the buffer average falls below it.
 */
using UnityEngine;

public class FPS : MonoBehaviour{
    float m_timer = 0;
    float deltaTime = 0.0f;
    float m_lowestFPS = 60;
    int m_counter = 0;
    bool m_start_detect = false;
    bool m_filldata = false;
    float[] m_FPS = new float[20];
 
    void Start() {
        m_timer = Time.time;
    }
 
    void Update() {
        // Moving average with weight 0.1: from 0.016 s, a 0.026 s frame gives 0.017 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
 
        if( Time.time - m_timer > 2 ) {
            m_start_detect = true;
        }
    }
 
    void OnGUI() {
        int w = Screen.width;
        int h = Screen.height;
 
        GUIStyle style = new GUIStyle();
 
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 4 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        
        m_FPS[m_counter] = fps;
        m_counter ++;
        if(m_counter == m_FPS.Length) {
            m_counter = 0;
            m_filldata = true;
        }
 
        // Waits for two seconds and one full pass of the buffer, so start-up hitches and unfilled
        // zero slots never set the minimum.
        if(m_start_detect && m_filldata && m_lowestFPS > getAverageFPS()) {
            m_lowestFPS = getAverageFPS();
        }
        string text = string.Format("{0:0.0} ms ({1:0.} fps, lowest: {2:0.})", msec, fps, m_lowestFPS);
        GUI.Label(rect, text, style);
    }
 
    float getAverageFPS() {
        float totalFPS = 0;
        for(int i = 0; i < m_FPS.Length; i ++) {
            totalFPS += m_FPS[i];
        }
        return totalFPS/m_FPS.Length;
    }
}
