using UnityEngine;
using Xunit;

/// <summary>
/// Music and effects: SAudio's SoundManager, as the game's own actions play them.
/// </summary>
public class SoundTests
{
    static AudioSource[] Sources()
    {
        return GameObject.Find("SoundManager").GetComponents<AudioSource>();
    }

    [Fact]
    public void MusicAndEffectsPlayAndNoneWithSoundOff()
    {
        GameHost.Boot();
        // A menu video pays coins ("OGG/gem.ogg"); the first sound also starts the music.
        ADControl.Instance.ShowVideoAd(1);
        GameHost.Exec("wait 0.1");
        AudioSource[] s = Sources();
        Assert.True(s[0].isPlaying);
        Assert.Same(Resources.Load("audio/BGM", typeof(AudioClip)), s[0].clip);
        Assert.Same(Resources.Load("audio/OGG/gem", typeof(AudioClip)), s[1].lastOneShot);
        Assert.Equal(1, s[1].oneShotCount);

        // The music goes on in battle; the boss warning plays "warning.ogg".
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.5", "send Canvas/HUD BossWarning");
        Assert.Same(s[1], Sources()[1]);
        Assert.True(s[0].isPlaying);
        Assert.Same(Resources.Load("audio/warning", typeof(AudioClip)), s[1].lastOneShot);
        Assert.Equal(2, s[1].oneShotCount);

        GameHost.BootWith(d => d.SoundOpen = false);
        ADControl.Instance.ShowVideoAd(1);
        GameHost.Exec("wait 0.1");
        s = Sources();
        Assert.False(s[0].isPlaying);
        Assert.Equal(0, s[1].oneShotCount);
        Assert.Empty(EngineLoop.Errors);
    }
}
