using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Audio / music: SoundEffectsHandler plays Unity clips on spawned sources that last the clip's
// length and FMOD events as one-shots (a repeat within 0.1 s is dropped), pauses its sources with
// the game, and BGMChange keeps the music across scenes and fades its volume.
public class AudioTests : EngineTest
{
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    // The handler with its SfxAudioSource prefab (an AudioSource that destroys itself); the prefab
    // is active as prefabs are, so it stands aside with a countdown that never ends.
    static SoundEffectsHandler BuildHandler()
    {
        GameObject prefab = new GameObject("SfxAudioSource");
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<SelfDestruct>().CountDown = float.MaxValue;
        Scenes.Make<GeneralGameController>("GeneralGameController");
        return Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler", h => h.SfxAudioSource = prefab);
    }

    static List<AudioSource> Playing()
    {
        List<AudioSource> playing = new List<AudioSource>();
        foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>())
        {
            if (s.isPlaying) playing.Add(s);
        }
        return playing;
    }

    [Fact]
    public void AnObjectThatAppearsPlaysItsSoundToTheEndAndFmodEventsAreNotDoubled()
    {
        BuildHandler();
        AudioClip clip = Clip("door", 0.5f);

        Scenes.Make<SoundOnEnable>("Door opens", s => { s.clip = clip; s.transform.position = new Vector3(2f, 0f, 1f); });
        AudioSource source = Assert.Single(Playing());
        Assert.Same(clip, source.clip);
        Assert.Equal(new Vector3(2f, 0f, 1f), source.transform.position);
        Engine.Run(20);
        Assert.True(source.isPlaying);
        Engine.Run(20);
        Assert.True(source == null, "the sound's object outlived its clip");

        // A hit's FMOD event plays once, a second within 0.1 s is dropped, a later one plays.
        SoundEffectsHandler.instance.PlaySfx("event:/sfx/hit");
        SoundEffectsHandler.instance.PlaySfx("event:/sfx/hit");
        SoundEffectsHandler.instance.PlaySfx("event:/sfx/block");
        Assert.Equal(new[] { "event:/sfx/hit", "event:/sfx/block" }, RuntimeManager.StartedEvents);
        Engine.Run(8);
        SoundEffectsHandler.instance.PlaySfx("event:/sfx/hit");
        Assert.Equal(3, RuntimeManager.StartedEvents.Count);
        // Events at a position have no such guard; an empty name plays nothing.
        SoundEffectsHandler.instance.PlaySfx("event:/sfx/hit", Vector3.zero);
        SoundEffectsHandler.instance.PlaySfx("");
        Assert.Equal(4, RuntimeManager.StartedEvents.Count);
    }

    [Fact]
    public void TheHandlersSourcesPauseWithTheGameAndGoOnAfterIt()
    {
        SoundEffectsHandler handler = BuildHandler();
        AudioSource ambience = Scenes.Make<AudioSource>("Ambience", a => { a.clip = Clip("wind", 10f); a.loop = true; });
        handler.sources = new List<AudioSource> { ambience };
        ambience.Play();
        Engine.Step();

        GeneralGameController.instance.Pause();
        Engine.Step();
        Assert.False(ambience.isPlaying);
        GeneralGameController.instance.Pause();
        Engine.Step();
        Assert.True(ambience.isPlaying);

        // A destroyed source leaves the list instead of breaking the next pause.
        Object.Destroy(ambience.gameObject);
        Engine.Run(2);
        Assert.Empty(handler.sources);
        GeneralGameController.instance.Pause();
        Engine.Step();
    }

    [Fact]
    public void TheMusicGoesOnThroughScenesWithTheSameTuneAndChangesWithANewOne()
    {
        AudioClip overworld = Clip("overworld", 60f);
        SceneManager.LoadScene("Overworld");
        BGMChange music = Scenes.Make<AudioSource>("BGM", a => { a.clip = overworld; a.loop = true; a.gameObject.AddComponent<BGMChange>(); })
            .GetComponent<BGMChange>();

        // The camp has the same tune: its own player goes away and the music is not restarted.
        SceneManager.LoadScene("Camp");
        AudioSource campCopy = Scenes.Make<AudioSource>("BGM", a => { a.clip = Clip("overworld", 60f); a.gameObject.AddComponent<BGMChange>(); });
        Engine.Step();
        Assert.Same(music, BGMChange.instance);
        Assert.True(campCopy == null);
        Assert.True(music.audioSource.isPlaying);

        // The dialogue lowers the music over a second.
        music.ChangeVolume(0.2f);
        Engine.Run(30);
        Assert.InRange(music.audioSource.volume, 0.3f, 0.9f);
        Engine.Run(40);
        Assert.Equal(0.2f, music.audioSource.volume, 3);

        // A level with another tune replaces the player.
        SceneManager.LoadScene("Level");
        BGMChange battle = Scenes.Make<AudioSource>("BGM", a => { a.clip = Clip("battle", 60f); a.gameObject.AddComponent<BGMChange>(); })
            .GetComponent<BGMChange>();
        Engine.Step();
        Assert.Same(battle, BGMChange.instance);
        Assert.True(music == null);
        Assert.True(battle.audioSource.isPlaying);
    }
}
