using UnityEngine;

// Sound effects, indexes into Sound_Manager.m_acSoundList
public enum eSoundID
{
	eSystem_Decide = 0,
	eGame_Stone_Move,
	eGame_Stone_NG,
	eGame_Stone_Turn,
	eGame_Stone_Lock,
	eGame_Stone_Vanish,
	eGame_Over,
}

// Music tracks, indexes into Sound_Manager.m_acMusicList
public enum eMusicID
{
	eMenu_Title = 0,
	eGame_Main,
	eGame_Over,
}

/// <summary>
/// Sits on the system object, so it outlives menu changes. Effects play once over whatever else
/// plays; a track loops until it is stopped or another takes its place.
/// </summary>
public class Sound_Manager : MonoBehaviour {

	public AudioClip[]	m_acSoundList;
	public AudioClip[]	m_acMusicList;

	private AudioSource	m_asSound;
	private AudioSource	m_asMusic;

	static private Sound_Manager g_srcInst;

	static public Sound_Manager GetInst()
	{
		return g_srcInst;
	}

	void Awake () {
		g_srcInst = this;
		m_asSound = gameObject.AddComponent<AudioSource>();
		m_asMusic = gameObject.AddComponent<AudioSource>();
		m_asMusic.loop = true;
	}

	public void PlaySound( eSoundID eID )
	{
		m_asSound.PlayOneShot( m_acSoundList[(int)eID] );
	}

	public void PlayMusic( eMusicID eID )
	{
		m_asMusic.clip = m_acMusicList[(int)eID];
		m_asMusic.Play();
	}

	public void StopMusic()
	{
		m_asMusic.Stop();
	}
}
