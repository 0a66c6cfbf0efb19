/*
 * Plays one-shot sound effects and looping background music through one AudioSource, which is
 * found or added on the GameObject of the active AudioListener. If no listener was ever found, one
 * is added to the main camera or to any camera. Clips are fetched by name from
 * AssetLoader.Instance under fixed Audio folders and scaled by the static soundVolume or
 * musicVolume before playing. Sounds and music share that AudioSource and the static mute flag, so
 * SetAudioMute silences both. The volume setters only store values that the next play call reads.
 */
using UnityEngine;
using Engine;

/// <summary>
/// 音乐播放器
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Multiplier for every sound-effect call; a product of 0.01 or less skips playback, so a value
    /// of 0.01 here silences all sounds.
    /// </summary>
    public static float soundVolume = 1.0f;
    public static float musicVolume = 1.0f;

    /// <summary>
    /// Cached listener whose GameObject carries the shared AudioSource; each play call searches the
    /// scene again when it is null or inactive.
    /// </summary>
    private static AudioListener mListener;
    /// <summary>
    /// Last clip and time a sound call got past the repeat filter, used to drop repeats of the same
    /// clip within 0.1 seconds.
    /// </summary>
    private static float mLastTimestamp;
    private static AudioClip mLastClip;

    /// <summary>
    /// Applied to the shared AudioSource here and again at every play call, so it also holds for a
    /// source added later.
    /// </summary>
    private static bool isAudioMute = false;

    /// <summary>
    /// Sets the audio mute.
    /// </summary>
    /// <param name="isMute">If set to <c>true</c> is mute.</param>
    public static void SetAudioMute(bool isMute)
    {
        isAudioMute = isMute;
        // GetSource may add a listener and an AudioSource to a camera; with no camera at all there
        // is nothing to mute yet, and the stored flag waits for the next play call.
        source = GetSource();
        if (source == null) return;
        source.mute = isAudioMute;
    }

    public static void SetSoundVolume(float v)
    {
        // A sound already playing keeps its volume; the next PlaySound call multiplies by this
        // value.
        soundVolume = v;
    }
    public static void SetMusicVolume(float v)
    {
        // A music track already looping keeps its volume until PlayMusic is called again.
        musicVolume = v;
    }

    static AudioSource source;

    /// <summary>
    /// 播放战斗的技能声音，需要先放到Audio/Sound文件夹下
    /// </summary>
    /// <param name="clipName">技能名称</param>
    /// <returns></returns>
    public static AudioSource PlayBattleSound(string clipName)
    {
        if (string.IsNullOrEmpty(clipName))
        {
            return null;
        }

        // Battle sounds come from Audio/Sound, while PlaySound(string) goes through loadSoundClip
        // and Audio/Outsound; for example "slash" loads Audio/Sound/slash.mp3.
        AudioClip ac = AssetLoader.Instance.loadAsset("Audio/Sound/" + clipName + ".mp3", typeof(AudioClip)) as AudioClip;
        return PlaySound(ac);
    }
    public static AudioSource PlaySound(string clipName)
    {
        if (string.IsNullOrEmpty(clipName))
        {
            return null;
        }

        AudioClip ac = AssetLoader.Instance.loadSoundClip(clipName);
        return PlaySound(ac);
    }



    /// <summary>
    /// Goes through the sound-effect path, so it uses soundVolume and the 0.1 second repeat filter.
    /// </summary>
    public static AudioSource PlayVoice(AudioClip clip)
    {
        return PlaySound(clip);
    }

    /// <summary>
    /// Play the specified audio clip.
    /// </summary>
    private static AudioSource PlaySound(AudioClip clip)
    {
        return PlaySound(clip, 1.0f, 1.0f);
    }

    /// <summary>
    /// Play the specified audio clip with the specified volume.
    /// </summary>
    private static AudioSource PlaySound(AudioClip clip, float volume)
    {
        return PlaySound(clip, volume, 1.0f);
    }

    /// <summary>
    /// Play the specified audio clip with the specified volume and pitch
    /// </summary>
    private static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        float time = RealTime.time;

        // Example: a clip played at 5.00 and requested again at 5.05 gives 5.10 > 5.05 and returns
        // null, while at 5.12 it plays. Clip and time are recorded before the null and volume
        // checks, so a call skipped for a null clip or low volume still starts a new window.
        if (mLastClip == clip && mLastTimestamp + 0.1f > time) return null;
        mLastClip = clip;
        mLastTimestamp = time;
        // Public callers pass 1.0, so the effective volume is soundVolume itself; at 0.01 or below
        // nothing plays and null is returned.
        volume *= soundVolume;

        if (clip != null && volume > 0.01f)
        {
            // Keeps the cached listener while it is active; otherwise takes the first active
            // AudioListener in the scene. Only if none was ever cached does it add one to
            // Camera.main, or to any camera when there is no main camera.
            if (mListener == null || !NGUITools.GetActive(mListener))
            {
                AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

                if (listeners != null)
                {
                    for (int i = 0; i < listeners.Length; ++i)
                    {
                        if (NGUITools.GetActive(listeners[i]))
                        {
                            mListener = listeners[i];
                            break;
                        }
                    }
                }

                if (mListener == null)
                {
                    Camera cam = Camera.main;
                    if (cam == null) cam = FindObjectOfType(typeof(Camera)) as Camera;

                    if (cam != null)
                    {
                        mListener = cam.gameObject.AddComponent<AudioListener>();
                    }
                }
            }

            if (mListener != null && (mListener.enabled) && NGUITools.GetActive(mListener.gameObject))
            {
                // Reuses or adds one AudioSource on the listener's GameObject; PlayOneShot mixes
                // the clip over whatever that source is playing, looping music included, instead
                // of replacing its clip.
                AudioSource source = mListener.GetComponent<AudioSource>();
                if (source == null) source = mListener.gameObject.AddComponent<AudioSource>();
                source.mute = isAudioMute;
                source.priority = 50;
                source.pitch = pitch;
                source.PlayOneShot(clip, volume);
                return source;
            }
        }
        return null;
    }

    private static AudioListener GetListener()
    {
        if (mListener == null || !NGUITools.GetActive(mListener))
        {
            AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

            if (listeners != null)
            {
                for (int i = 0; i < listeners.Length; ++i)
                {
                    if (NGUITools.GetActive(listeners[i]))
                    {
                        mListener = listeners[i];
                        break;
                    }
                }
            }

            if (mListener == null)
            {
                Camera cam = Camera.main;
                if (cam == null) cam = FindObjectOfType(typeof(Camera)) as Camera;

                if (cam != null)
                    mListener = cam.gameObject.AddComponent<AudioListener>();
            }
        }
        return mListener;
    }

    /// <summary>
    /// Same listener lookup as the play methods, followed by the reuse-or-add step for the
    /// AudioSource; returns null when there is no camera or the listener or its GameObject is
    /// disabled.
    /// </summary>
    private static AudioSource GetSource()
    {
        if (mListener == null || !NGUITools.GetActive(mListener))
        {
            AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

            if (listeners != null)
            {
                for (int i = 0; i < listeners.Length; ++i)
                {
                    if (NGUITools.GetActive(listeners[i]))
                    {
                        mListener = listeners[i];
                        break;
                    }
                }
            }

            if (mListener == null)
            {
                Camera cam = Camera.main;
                if (cam == null) cam = FindObjectOfType(typeof(Camera)) as Camera;

                if (cam != null)
                    mListener = cam.gameObject.AddComponent<AudioListener>();
            }
        }
        if (mListener != null && (mListener.enabled) && NGUITools.GetActive(mListener.gameObject))
        {
            AudioSource source = mListener.GetComponent<AudioSource>();
            if (source == null) source = mListener.gameObject.AddComponent<AudioSource>();
            return source;
        }
        return null;
    }

    public static AudioSource PlayMusic(string clipName)
    {
        if (string.IsNullOrEmpty(clipName))
        {
            return null;
        }
        AudioClip ac = AssetLoader.Instance.loadMusicClip(clipName);
        return PlayMusic(ac);
    }

    /// <summary>
    /// Play the specified audio clip as looping music.
    /// </summary>
    private static AudioSource PlayMusic(AudioClip clip)
    {
        return PlayMusic( clip, 1.0f, 1.0f);
    }

    /// <summary>
    /// Play the specified audio clip with the specified volume and pitch
    /// </summary>
    private static AudioSource PlayMusic(AudioClip clip, float volume, float pitch)
    {
        // Effective volume is musicVolume, since the public path passes 1.0; a value of 0.01 or
        // less plays nothing. Music has no repeat filter.
        volume *= musicVolume;
        if (clip != null && volume > 0.01f)
        {
            if (mListener == null || !NGUITools.GetActive(mListener))
            {
                AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

                if (listeners != null)
                {
                    for (int i = 0; i < listeners.Length; ++i)
                    {
                        if (NGUITools.GetActive(listeners[i]))
                        {
                            mListener = listeners[i];
                            break;
                        }
                    }
                }

                if (mListener == null)
                {
                    Camera cam = Camera.main;
                    if (cam == null) cam = FindObjectOfType(typeof(Camera)) as Camera;

                    if (cam != null)
                    {
                        mListener = cam.gameObject.AddComponent<AudioListener>();
                    }
                }
            }
            if (mListener != null && (mListener.enabled) && NGUITools.GetActive(mListener.gameObject))
            {
                source = mListener.GetComponent<AudioSource>();
                if (source == null) source = mListener.gameObject.AddComponent<AudioSource>();
                source.priority = 50;
                source.pitch = pitch;
                source.volume = volume;
                source.loop = true;
                source.mute = isAudioMute;
                // Setting clip and calling Play replaces any track already looping on this source,
                // so at most one music track plays at a time.
                source.clip = clip;
                source.Play();
                return source;
            }
        }
        return null;
    }
}
