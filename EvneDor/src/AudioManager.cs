/*
 * Plays short sounds through a fixed pool of AudioSources and music through two looping sources
 * that cross-fade. Start builds the pool, the two music sources and a name-keyed table of the
 * preloaded clips, then applies the user's music and sound settings, so it must run before any
 * other method here. PlaySound and PlayVoice place a clip on the highest-index idle pool source.
 * Update recycles finished sources each frame and fires the one pending voice callback. PlayMusic
 * loads the next track into the secondary source, and _CrossFade fades the two sources over 1.5
 * seconds before swapping their roles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioListener))]
public class AudioManager : SingletonMonoBehaviour<AudioManager> 
{
    /// <summary>
    /// Signature of the voice-completion callback, which Update invokes.
    /// </summary>
    public delegate void CallbackDelegate();

    public AudioClip[] allSounds;
    public AudioClip menuMusic;
    
    private const float CROSS_FADE_TIME = 1.5f;
    private AudioSource musicSource;
    private AudioSource musicSource2;
    /// <summary>
    /// Pool of MAX_SIMULTANEOUS_SOUNDS sources; every search walks it from the last index down, and
    /// if none is idle the clip is not played.
    /// </summary>
    private AudioSource[] soundSources;
    /// <summary>
    /// Keyed by clip name, so names in allSounds must be unique or Start fails on Add.
    /// </summary>
    private Dictionary<string, AudioClip> _preloadedSounds;
    /// <summary>
    /// Only one voice callback is pending at a time; a newer PlayVoice with a callback replaces it.
    /// </summary>
    private CallbackDelegate callBack;
    private string callBackSoundName = string.Empty;

    /// <summary>
    /// True while _CrossFade runs, when musicSource is fading out and musicSource2 is the incoming
    /// track.
    /// </summary>
    private bool _crossFading;
    private bool _mutedMusic;
    /// <summary>
    /// Volume the incoming music source reaches at the end of a cross-fade.
    /// </summary>
    private float m_MaxVolume = 1.0f;

    private void Start()
    {
        soundSources = new AudioSource[Constants.MAX_SIMULTANEOUS_SOUNDS]; 
        for (int i = 0; i < Constants.MAX_SIMULTANEOUS_SOUNDS; i++)
        {
            soundSources[i] = gameObject.AddComponent<AudioSource>();
            // This starting volume is replaced at the end of Start, when MuteSounds sets every
            // pool source to 1 or 0.
            soundSources[i].volume = 0.6f;
        }

        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
		// The clip is loaded from Resources whatever the inspector held; it only starts when
		// MuteMusic(true) runs below.
		menuMusic = Resources.Load("Music/Title") as AudioClip;
		musicSource.clip = menuMusic;

        musicSource2 = gameObject.AddComponent<AudioSource>();
        musicSource2.loop = true;

        _preloadedSounds = new Dictionary<string, AudioClip>();
        // Null slots in allSounds are skipped.
        for (int i = 0; i < allSounds.Length; i++)
        {
            if (allSounds[i] != null)
            {
                _preloadedSounds.Add(allSounds[i].name, allSounds[i]);
            }
        }
		Debug.Log ("enabled? "+User.Instance.musicEnabled);
        // With music enabled, MuteMusic starts the primary source, so the title music begins here.
        MuteMusic(User.Instance.musicEnabled);
        MuteSounds(User.Instance.soundEnabled);
    }

    private void Update()
    {
        if (soundSources != null)
        {
            // A source counts as finished once it is idle; if its clip name matches the awaited
            // voice, the callback fires once.
            for (int i = soundSources.Length - 1; i >= 0; i--)
            {
                if (soundSources[i].isPlaying == false)
                {
                    if (callBackSoundName != string.Empty && soundSources[i].clip != null && soundSources[i].clip.name == callBackSoundName)
                    {
                        //execute stored delegate
                        callBackSoundName = string.Empty;
                        // The name was cleared just before this call, so the callback itself may
                        // register a new voice callback without it being wiped.
                        callBack();
                    }
                    
                    // Clearing the clip keeps StopSound and the callback check from matching a
                    // source that has already finished.
                    soundSources[i].clip = null;
                }
            }
        }
    }

    public void PlayVoice(string file, string language)
    {
        AudioClip sound = (AudioClip)Resources.Load("Sounds/speak/" + language + "/" + file, typeof(AudioClip));
        if (sound == null)
        {
            sound = (AudioClip)Resources.Load("Sounds/speak/en/" + file, typeof(AudioClip));
            if (sound == null)
                Debug.LogWarning("Voice not found: " + "/Sounds/speak/" + language + "/" + file);
            else
            {
                // Takes the highest-index idle source; loop is set after Play, but it still keeps
                // the voice from repeating.
                for (int i = soundSources.Length - 1; i >= 0; i--)
                {
                    //find which sound source is empty
                    if (soundSources[i].isPlaying == false)
                    {
                        //set and play it
                        soundSources[i].clip = sound;
                        soundSources[i].Play();
                        soundSources[i].loop = false;
                        break;
                    }
                }
            }

           
        }
        else
        {
            for (int i = soundSources.Length - 1; i >= 0; i--)
            {
                //find which sound source is empty
                if (soundSources[i].isPlaying == false)
                {
                    //set and play it
                    soundSources[i].clip = sound;
                    soundSources[i].Play();
                    soundSources[i].loop = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The stored name is compared with clip.name in Update. If the clip is missing or no source is
    /// free, the callback stays pending until it is replaced or cancelled.
    /// </summary>
    public void PlayVoice(string file, string language, CallbackDelegate onComplete)
    {
        callBack = onComplete;
        callBackSoundName = file;
        PlayVoice(file, language);
    }

    public void CancelVoiceCallback()
    {
        callBack = null;
        callBackSoundName = string.Empty;
    }

    public void PlaySound(string sound, bool loop = false)
    {
        // The preloaded table is checked first; otherwise the clip is loaded from "Sounds/<name>"
        // on every call.
        AudioClip clip = _preloadedSounds.ContainsKey(sound) ? _preloadedSounds[sound] : (AudioClip)Resources.Load("Sounds/" + sound, typeof(AudioClip));
        if (clip == null)
            Debug.LogWarning("Sound not found: " + sound);
        else
        {
            for (int i = soundSources.Length - 1; i >= 0; i--)
            {
                //find which sound source is empty
                if (soundSources[i].isPlaying == false)
                {
                    //set and play it
                    soundSources[i].clip = clip;
                    soundSources[i].Play();
                    // A looping sound holds its source until StopSound or CutSounds stops it.
                    soundSources[i].loop = loop;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Matches clip names without regard to case and stops every source holding that clip, looping
    /// ones included.
    /// </summary>
    public void StopSound(string sound)
    {
        for (int i = soundSources.Length - 1; i>= 0 ; i--)
        {
            if (soundSources[i].clip != null && soundSources[i].clip.name.Equals(sound, System.StringComparison.OrdinalIgnoreCase))
            {
                soundSources[i].Stop();
                soundSources[i].clip = null;
            }
        }
    }

    /// <summary>
    /// Returns at once while music is muted, so a track requested then is not remembered.
    /// </summary>
    public void PlayMusic(AudioClip lTrack)
    {
        if (_mutedMusic == true)
            return;

        //if we're already playing this track just return
        if (musicSource.clip == lTrack && musicSource.isPlaying == true && _crossFading == false)
            return;
        // During a fade the incoming track sits in musicSource2, so asking for it again changes
        // nothing.
        if (musicSource2.clip == lTrack && musicSource2.isPlaying == true && _crossFading == true)
            return;

        // Stopping all coroutines here halts both fades and _CrossFade. The half-faded incoming
        // source is then promoted to primary, so the new fade starts from its current volume; for
        // example, a fade halfway from 0 to 1 restarts from 0.5.
        if (_crossFading == true)
        {
            StopAllCoroutines();
            _SwitchPrimarySecondary();
            _crossFading = false;
        }
        
        musicSource2.Stop();
        musicSource2.volume = 0.0f;
        musicSource2.clip = lTrack;
        // Started by name as a coroutine on this component, so the StopAllCoroutines above can
        // halt it.
        StartCoroutine("_CrossFade");
    }

    /// <summary>
    /// Clips are kept, so a later PlayMusic with the same clip restarts it, because neither source
    /// is playing.
    /// </summary>
    public void CutMusic()
    {
        musicSource.Stop();
        musicSource2.Stop();
    }

    /// <summary>
    /// true turns music on: both sources get volume 1 and the primary source plays. false only
    /// silences the sources and blocks PlayMusic; playback continues.
    /// </summary>
    public void MuteMusic(bool playMusic)
    {
        _mutedMusic = !playMusic;
        musicSource.volume = playMusic ? 1 : 0;
        musicSource2.volume = playMusic ? 1 : 0;
        if (playMusic == true)
        {
            musicSource.Play();
        }
    }

    /// <summary>
    /// The sources are cleared by Update on the next frame, and a pending voice callback whose clip
    /// was stopped fires then.
    /// </summary>
    public void CutSounds()
    {
        for (int i = soundSources.Length - 1; i >= 0; i--)
        {
            soundSources[i].Stop();
        }
    }
    
    /// <summary>
    /// Pool sources are reused, so the 1 or 0 volume set here also holds for later sounds.
    /// </summary>
    public void MuteSounds(bool playSounds)
    {
        for (int i = soundSources.Length - 1; i >= 0; i--)
        {
            soundSources[i].volume = playSounds ? 1 : 0;
        }
    }

    /// <summary>
    /// Fades the outgoing source from its current volume to 0 and the incoming one from 0 to
    /// m_MaxVolume, both at the same time, then swaps them after CROSS_FADE_TIME.
    /// </summary>
    IEnumerator _CrossFade()
    {
        _crossFading = true;
        StartCoroutine(_FadeSource(musicSource, musicSource.volume, 0.0f, CROSS_FADE_TIME));
        musicSource2.Play();
        StartCoroutine(_FadeSource(musicSource2, 0.0f, m_MaxVolume, CROSS_FADE_TIME));

        //wait for fade to complete, then rename items
        yield return new WaitForSeconds(CROSS_FADE_TIME);
        _SwitchPrimarySecondary();
        _crossFading = false;
    }

    /// <summary>
    /// Stops and empties the old primary, then exchanges the references, so the source that faded
    /// in becomes musicSource.
    /// </summary>
    void _SwitchPrimarySecondary()
    {
        musicSource.Stop();
        musicSource.clip = null;
        
        AudioSource temp = musicSource;
        musicSource = musicSource2;
        musicSource2 = temp;
    }

    IEnumerator _FadeSource(AudioSource source, float fromVolume, float toVolume, float overTime)
    {
        float t = 0.0f;
        // Halfway through a 1.5 second fade from 1 to 0, t / overTime is 0.5 and the volume is
        // 0.5.
        while (t < overTime)
        {
            t += Time.deltaTime;
            // t is clamped to 0..1 so the last frame lands exactly on toVolume even if t passes
            // overTime. Muted music stays silent while it fades.
            source.volume = _mutedMusic ? 0.0f : Mathf.Lerp(fromVolume, toVolume, Mathf.Clamp01(t / overTime));
            yield return null;
        }
    }
}
