/*
 * Plays the game's music and sound effects through one shared instance. Awake sets the static
 * Instance, loads every clip from Resources and reads the saved volumes. Start then creates a
 * looping background-music object that survives scene loads. Each effect call spawns a temporary
 * GameObject with its own AudioSource at the current effects volume. CrossFade fades that
 * background source out, then swaps its clip and restores the music volume once the same delay has
 * passed.
 */
using UnityEngine;
using System.Collections;

public class AudioHandler : MonoBehaviour {

    public enum SceneType
    {
        GAMEPLAY,
        MAIN_MENU
    }
    public AudioClip FourComboFormation;
    public AudioClip FourComboBlast;
    public AudioClip CandySwipe;
    public AudioClip CandyLand;
    public AudioClip ButtonAudioClip;
    public AudioClip GameOver;
    public AudioClip IntroMusic;
    public AudioClip GamePlayMusic;
    public AudioClip CandyBombBlast;
    public AudioClip FiveComboFormation;
    public AudioClip TLFormation;
    public AudioClip TLComboBlast;
    public AudioClip WrapperBlast;
    public AudioClip FourFiveFormation;
    public AudioClip NormalFormation;
    public AudioClip WheelAudio;
    public AudioClip GameWin;
    /// <summary>
    /// Music volume, overwritten in AdjustAudio by the saved "MusicVolume" preference when one
    /// exists.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float BackVolume;
    [Range(0.0f, 2.0f)]
    public float CrossFadeTime;
    [Range(0.0f, 1.0f)]
    public float FX_Volume;
    /// <summary>
    /// Set in Awake, so callers such as BaseController can reach it from Start onwards; a later
    /// instance replaces the earlier one.
    /// </summary>
    public static AudioHandler Instance;
    /// <summary>
    /// The persistent background-music object, created in Start; ChangeGameMusicVolume, CrossFade
    /// and ChangeClip need Start to have run first.
    /// </summary>
    GameObject BG_MUSIC_HANDLER;

	/// <summary>
	/// Clips loaded here replace any clips assigned in the Inspector, and a path with no matching
	/// asset leaves that field null.
	/// </summary>
	void Awake () {
        Instance = this;
        FourComboFormation = Resources.Load("AudioAssets/4combo") as AudioClip;
        FourComboBlast = Resources.Load("AudioAssets/4comboblast") as AudioClip;
        CandySwipe = Resources.Load("AudioAssets/candyswipe") as AudioClip;
        CandyLand = Resources.Load("AudioAssets/candyland") as AudioClip;
        ButtonAudioClip = Resources.Load("AudioAssets/button") as AudioClip;
        GameOver = Resources.Load("AudioAssets/gameover") as AudioClip;
        IntroMusic = Resources.Load("AudioAssets/intromusic") as AudioClip;
        GamePlayMusic = Resources.Load("AudioAssets/GamePlayMusic") as AudioClip;
        CandyBombBlast = Resources.Load("AudioAssets/BombBlast") as AudioClip;
        FiveComboFormation = Resources.Load("AudioAssets/5combo") as AudioClip;
        TLFormation = Resources.Load("AudioAssets/tlformation") as AudioClip;
        TLComboBlast = Resources.Load("AudioAssets/tlblast") as AudioClip;
        WrapperBlast = Resources.Load("AudioAssets/wrapperblast") as AudioClip;
        FourFiveFormation = Resources.Load("AudioAssets/4+5") as AudioClip;
        NormalFormation = Resources.Load("AudioAssets/NormalFormation") as AudioClip;
        WheelAudio = Resources.Load("AudioAssets/wheeloffortune") as AudioClip;
        GameWin = Resources.Load("AudioAssets/Happysun") as AudioClip;
        AdjustAudio();
    }

    /// <summary>
    /// On first run it only writes the 0.5 defaults, so the fields keep their Inspector values
    /// until the next launch reads the saved keys.
    /// </summary>
    void AdjustAudio()
    {
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            BackVolume = PlayerPrefs.GetFloat("MusicVolume");
        }
        else
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        }
        if (PlayerPrefs.HasKey("FXVolume"))
        {
            FX_Volume = PlayerPrefs.GetFloat("FXVolume");
        }
        else
        {
            PlayerPrefs.SetFloat("FXVolume", 0.5f);
        }
    }

	// Use this for initialization
	void Start () {
        // Keeps this handler, and with it Instance, alive across scene loads alongside the music
        // object below.
        DontDestroyOnLoad(gameObject);
        
        // Music always starts with IntroMusic at BackVolume, looping, until CrossFade switches the
        // clip.
        GameObject goBgAudio = new GameObject("IntroMusic");
        
        DontDestroyOnLoad(goBgAudio);
        BG_MUSIC_HANDLER = goBgAudio;
        goBgAudio.AddComponent("AudioSource");
        goBgAudio.audio.clip = IntroMusic;
        goBgAudio.audio.volume = BackVolume;
        goBgAudio.audio.loop = true;
        goBgAudio.audio.Play();
	}

    /// <summary>
    /// The temporary object is destroyed after the clip's length, so overlapping calls each get
    /// their own source. A null clip throws at _clip.length.
    /// </summary>
    public void PlayAudio(AudioClip _clip)
    {
        GameObject g = new GameObject("_AUD");
        g.AddComponent("AudioSource");
        g.GetComponent<AudioSource>().clip = _clip;
        Destroy(g, _clip.length);
        g.audio.volume = FX_Volume;
        g.audio.Play();
    }

    /// <summary>
    /// Like PlayAudio, but the object is destroyed after mTime seconds, which cuts the clip short
    /// when mTime is shorter than the clip.
    /// </summary>
    public void PlayAudioTimely(AudioClip _clip,float mTime)
    {
        GameObject g = new GameObject("_AUD");
        g.AddComponent("AudioSource");
        g.GetComponent<AudioSource>().clip = _clip;
        Destroy(g, mTime);
        g.audio.volume = FX_Volume;
        g.audio.Play();
    }

    /// <summary>
    /// Starts a looping effect whose pitch is _pitchLimit minus _pitchRate. For example, a limit of
    /// 1.5 and a rate of 0.3 give a pitch of 1.2. _pitchRate is only read here.
    /// </summary>
    public void PlayAudioExplicitly(AudioClip _clip, ref float _pitchRate, float _pitchLimit)
    {
        
        GameObject g = new GameObject("_AUD");
        g.AddComponent("AudioSource");
        g.GetComponent<AudioSource>().clip = _clip;

        g.GetComponent<AudioSource>().pitch = _pitchLimit - _pitchRate;
        // This object gets no Destroy timer, so it keeps looping after the call returns.
        g.GetComponent<AudioSource>().loop = true;
        g.audio.volume = FX_Volume;
        g.audio.Play();
    }

    /// <summary>
    /// Each effect reads FX_Volume when it starts, so the new value applies only to sounds started
    /// after this call.
    /// </summary>
    public void ChangeEffectsVolume(float Value)
    {
        FX_Volume = Value;
    }

    /// <summary>
    /// Updates the live music source at once and stores the value so a later ChangeClip restores
    /// it.
    /// </summary>
    public void ChangeGameMusicVolume(float Value)
    {
        BG_MUSIC_HANDLER.audio.volume = Value;
        Debug.Log("Changing");
        BackVolume = Value;
        
    }
    
    /// <summary>
    /// The fade-out and the clip swap both use CrossFadeTime, so the new clip starts right after
    /// the volume reaches zero. Only _targetType picks the clip.
    /// </summary>
    public void CrossFade(SceneType _currType, SceneType _targetType)
    {
       TweenVolume.Begin(BG_MUSIC_HANDLER, CrossFadeTime, 0.0f);
       // Removes the NGUI volume tween once the fade finishes, so it cannot fight the volume that
       // ChangeClip sets.
       Destroy(BG_MUSIC_HANDLER.GetComponent<TweenVolume>(),CrossFadeTime);
       if (_targetType == SceneType.GAMEPLAY)
           StartCoroutine(ChangeClip(GamePlayMusic));
       else
           StartCoroutine(ChangeClip(IntroMusic));
    }

    IEnumerator ChangeClip(AudioClip _clip)
    {
        yield return new WaitForSeconds(CrossFadeTime);
        // Re-enables the source before playing, since it may have been disabled during the fade.
        BG_MUSIC_HANDLER.audio.enabled =  true;
        BG_MUSIC_HANDLER.audio.volume = BackVolume;
        BG_MUSIC_HANDLER.audio.clip = _clip;
        BG_MUSIC_HANDLER.audio.Play();
    }
}
