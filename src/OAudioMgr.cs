using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music and the effects on two AudioSources of its object, with a volume kept per clip.
/// </summary>
public class OAudioMgr : Singleton<OAudioMgr>
{
	AudioSource m_sourceBGM;
	AudioSource m_sourceSFX;

	bool m_isEnabledBGM = true;
	bool m_isEnabledSFX = true;

	Dictionary<AudioClip, float> m_clipVolumes = new Dictionary<AudioClip, float>();

	void Awake()
	{
		m_sourceBGM = gameObject.AddComponent<AudioSource>();
		m_sourceSFX = gameObject.AddComponent<AudioSource>();
	}

	public void PlayBGM(AudioClip clip, bool loop)
	{
		if (clip == null || !m_isEnabledBGM)
			return;

		Play(m_sourceBGM, clip, loop);
	}

	public void PlaySFX(AudioClip clip)
	{
		PlaySFX(clip, false);
	}

	public void PlaySFX(AudioClip clip, bool loop)
	{
		if (clip == null || !m_isEnabledSFX)
			return;

		Play(m_sourceSFX, clip, loop);
	}

	/// <summary>
	/// Turning music off stops it; turning it on does not restart it, callers call PlayBGM.
	/// </summary>
	public void SetEnabledBGM(bool isEnabled)
	{
		m_isEnabledBGM = isEnabled;
		if (!isEnabled)
		{
			m_sourceBGM.Stop();
		}
	}

	public void SetEnabledSFX(bool isEnabled)
	{
		m_isEnabledSFX = isEnabled;
		if (!isEnabled)
		{
			m_sourceSFX.Stop();
		}
	}

	/// <summary>
	/// Kept for the clip: used whenever it plays, and at once by a source now playing it.
	/// </summary>
	public void SetVolume(AudioClip clip, float volume)
	{
		if (clip == null)
			return;

		m_clipVolumes[clip] = volume;

		if (m_sourceBGM.clip == clip && m_sourceBGM.isPlaying)
		{
			m_sourceBGM.volume = volume;
		}
		if (m_sourceSFX.clip == clip && m_sourceSFX.isPlaying)
		{
			m_sourceSFX.volume = volume;
		}
	}

	void Play(AudioSource source, AudioClip clip, bool loop)
	{
		float volume;
		if (!m_clipVolumes.TryGetValue(clip, out volume))
		{
			volume = 1f;
		}

		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.Play();
	}
}
