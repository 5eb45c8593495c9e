using UnityEngine;

[RequireComponent(typeof(GUIText))]
[ExecuteInEditMode]
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.1f;
	private float accum;
	// FPS accumulated over the interval
	private int frames;
	// Frames drawn over the interval
	private float timeleft;
	// Left time for current interval
	private int currFPSCount;
	private int currFPSCounter;
	private float[] readings = new float[3];
	private float totalFPS;
	private float aveFPS;
	private int nFPS = 3;
	
	void Start()
	{
		
		if( !GetComponent<GUIText>() )
		{
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		GetComponent<GUIText>().text = "FPS";
		GetComponent<GUIText>().font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
		GetComponent<GUIText>().fontSize = 50;
		GetComponent<GUIText>().alignment = TextAlignment.Left;
		GetComponent<GUIText>().anchor = TextAnchor.LowerLeft;
		
		timeleft = updateInterval;  
	}
	
	void Update()
	{	
		timeleft -= Time.deltaTime;
		// Time.timeScale / Time.deltaTime is this frame's rate scaled by game speed; e.g.
		// deltaTime 0.02 at timeScale 1 adds 50.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// Interval average: below 10 shows red, below 30 yellow, otherwise green.
			float fpsBuffers = accum/frames;
			if (fpsBuffers < 10)
			{
				GetComponent<GUIText>().material.color = Color.red;
			}
			else if (fpsBuffers < 30)
			{
				GetComponent<GUIText>().material.color = Color.yellow;
			}
			else
			{
				GetComponent<GUIText>().material.color = Color.green;
			}
			
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
			
			totalFPS += fpsBuffers;
			currFPSCount ++;
			
			// The text stays "FPS" until three interval readings exist.
			if (currFPSCount == nFPS)
			{
				aveFPS = totalFPS/nFPS;
				string format = "FPS " + aveFPS.ToString("F2");
				GetComponent<GUIText>().text = format;
			}
			if (currFPSCount > nFPS)
			{
				// Rolling mean over three readings drops readings[0] and adds the newest, e.g.
				// (3*30 - 20 + 40)/3 = 36.67.
				aveFPS =(aveFPS*nFPS - readings[0] + fpsBuffers)/nFPS;
				for(int i=0; i< nFPS-1;i++)
				{
					readings[i] = readings[i+1];
				}
				string format = "FPS " + aveFPS.ToString("F2");
				GetComponent<GUIText>().text = format;
			}
			// The newest reading goes last: into the next free slot, then into the one the shift
			// above emptied.
			readings[currFPSCounter] = fpsBuffers;
			if(currFPSCounter < nFPS-1)
				currFPSCounter++;
		}
	}
}
