/*
 * Plays looping background music and one-shot sound effects from two AudioSources added to this
 * GameObject in Awake. Both playback paths check GameDataManager's SoundOpen flag first and load
 * clips from Resources by path.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    AudioSource bgSource;
    AudioSource effectSource;

    void Awake()
    {
        // The two sources are kept separate so that stopping or pausing the music never cuts off
        // effects, and the other way round.
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        bgSource.playOnAwake = false;
        effectSource = gameObject.AddComponent<AudioSource>();
        effectSource.loop = false;
        effectSource.playOnAwake = false;
    }

    public void PlayBgm()
    {
        if (GameDataManager.Instance.SoundOpen)
        {
            // The BGM clip is loaded lazily on first play. After StopBgm clears it, the next
            // PlayBgm loads it again.
            if (bgSource.clip == null)
            {
                AudioClip clip = (AudioClip)Resources.Load("audio/BGM", typeof(AudioClip));
                bgSource.clip = clip;
                bgSource.Play();
            }
            else
            {
                bgSource.Play();
            }
        }
    }

    /// <summary>
    /// Pausing keeps the playback position, so a later PlayBgm with the clip still assigned resumes
    /// from there.
    /// </summary>
    public void PauseBgm()
    {
        if (bgSource.isPlaying)
        {
            bgSource.Pause();
        }
    }

    public void StopBgm()
    {
        bgSource.Stop();
        bgSource.clip = null;
    }

    public void Playeffect(string path)
    {
        if (GameDataManager.Instance.SoundOpen)
        {
            // Loads the clip from Resources on every call.
            AudioClip clip = (AudioClip)Resources.Load(path, typeof(AudioClip));
            // PlayOneShot lets effects overlap on the single effect source. StopEffect stops all
            // of them at once.
            effectSource.PlayOneShot(clip);
        }

    }

    public void StopEffect()
    {
        effectSource.Stop();
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
