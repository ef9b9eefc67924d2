using UnityEngine;

/// <summary>
/// Plays the game's sound clips through its AudioSource while sound is on. Lives in the preload
/// scene and is kept across scenes; the sound flag is kept in PlayerPrefs.
/// </summary>
public class AudioManager : MonoBehaviour
{
    const string SOUNDSTR = "SoundFlag";

    public static AudioManager instance;

    public AudioClip click;
    public AudioClip ballsound;
    public AudioClip ballInit;
    public AudioClip ballCollected;
    public AudioClip bonusShown;
    public AudioClip bonusCollected;
    public AudioClip timeAlert;

    private AudioSource m_Audiosource;

    public bool SoundFlag
    {
        get { return PlayerPrefs.GetInt(SOUNDSTR, 1) == 1; }
        set { PlayerPrefs.SetInt(SOUNDSTR, value ? 1 : 0); }
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        m_Audiosource = GetComponent<AudioSource>();
    }

    public void PlaySoundClip(AudioClip clip)
    {
        if (SoundFlag)
            m_Audiosource.PlayOneShot(clip);
    }
}
