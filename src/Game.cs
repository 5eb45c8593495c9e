/*
 * Keeps a global paused flag and tells every IOGPausable found by InterfaceHelper when the game
 * pauses or resumes. On resume it restores Time.timeScale to the value saved at the last pause.
 */
using UnityEngine;

public static class Game
{
	static float _previousTimeScale = 0.0f;
	static bool _isGamePaused = false;
	
	static Game()
	{
		// Runs once before first use, so a Resume with no earlier Pause restores the time scale
		// seen at startup.
		_previousTimeScale = Time.timeScale;
	}

	public static bool IsGamePaused
	{
		get 
		{
			return _isGamePaused;
		}
	}
	
	
	public static void Pause()
	{
		_previousTimeScale = Time.timeScale;
		_isGamePaused = true;
	
		var objects = InterfaceHelper.FindObjects<IOGPausable>(false);
		foreach(var pausable in objects)
		{
			pausable.OnGamePause();
		}
	}
	
	public static void Resume()
	{
		_isGamePaused = false;
	
		var objects = InterfaceHelper.FindObjects<IOGPausable>(false);
		foreach(var pausable in objects)
		{
			pausable.OnGameResume();
		}
		

		// Set after the handlers run, so any time scale they set in OnGameResume is overwritten.
		Time.timeScale = _previousTimeScale;
	}
	
}
