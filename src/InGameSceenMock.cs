/*
 * Simulates a game screen to exercise FPS recording: a coroutine started in Start alternates
 * entering and leaving the screen every 5 seconds. Entering starts recording with the on-screen
 * display; leaving stops it.
 */
using UnityEngine;
using System.Collections;

public class InGameSceenMock : MonoBehaviour, IOGPausable
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(SimulateInGameRunning());
    }

    void Update()
    {
        if(Game.IsGamePaused)
        {

        }
    }

    void Reset()
    {

    }

    private void OnEnterScreen()
    {
        Reset();
        Singleton<OGFpsRecorder>.Instance.BeginRecording();
        Singleton<OGFpsRecorder>.Instance.EnableOnScreenDisplay(true);
    }

    private void OnExitScreen()
    {
        Singleton<OGFpsRecorder>.Instance.StopRecording();
    }

    IEnumerator SimulateInGameRunning()
    {
        // Six steps enter at 0, 10 and 20 seconds and exit at 5, 15 and 25, giving three 5-second
        // recordings.
        for(int i = 0; i < 6; i ++)
        {
            if(i % 2 == 0)
                OnEnterScreen();
            else
                OnExitScreen();
            yield return new WaitForSeconds(5.0f);
        }
    }

    #region Game Pausable
    public void OnGamePause()
    {
        if (OGRoot.enableGameLogs)
            Debug.Log("InGameSceenMock.OnGamePaused()\n\n");
    }

    public void OnGameResume()
    {
        if (OGRoot.enableGameLogs)
            Debug.Log("InGameSceenMock.OnGameResumed()\n\n");
    }
    #endregion


}
