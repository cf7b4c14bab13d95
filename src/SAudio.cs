using UnityEngine;

/// <summary>
/// The game's sound player. It keeps one SoundManager on an object kept across scenes, made on
/// first use, which starts the background music. Effects are named "x.ogg" or "OGG/x.ogg" and load
/// from Resources "audio/x" or "audio/OGG/x".
/// </summary>
public class SAudio
{
    private static SAudio instance;
    private SoundManager soundManager;

    public static SAudio Instance()
    {
        if (instance == null)
        {
            instance = new SAudio();
        }
        // Made again if its object was destroyed.
        if (instance.soundManager == null)
        {
            GameObject go = new GameObject("SoundManager");
            Object.DontDestroyOnLoad(go);
            instance.soundManager = go.AddComponent<SoundManager>();
            instance.soundManager.PlayBgm();
        }
        return instance;
    }

    /// <summary>
    /// volume and loop are taken as the callers pass them; SoundManager plays each effect once.
    /// With sound off SoundManager plays nothing.
    /// </summary>
    public void PlayEffect(string name, float volume = 1f, int loop = -1)
    {
        soundManager.Playeffect("audio/" + name.Replace(".ogg", ""));
    }

    public void StopEffect()
    {
        soundManager.StopEffect();
    }
}
