/*
 * Checks the music and sound-effect behaviours by counting lines in the console output kept in
 * log. Each test builds its GameObjects by hand and advances frames with Play. The music tests
 * also load a new scene, to see the music survive the load and hand over its clip.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AudioTests : SceneTest
{
    /// <summary>
    /// The GameObject stays inactive while the clip, volume and dontPlayMusic are set, because
    /// SetActive(true) is what sends Awake, so both components wake with these values in place.
    /// </summary>
    static MusicSingleton Music(AudioClip clip, float volume = 1f, bool dontPlayMusic = false)
    {
        var gameObject = new GameObject("music");
        gameObject.SetActive(false);
        var source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        var music = gameObject.AddComponent<MusicSingleton>();
        music.dontPlayMusic = dontPlayMusic;
        gameObject.SetActive(true);
        return music;
    }

    /// <summary>
    /// Counts matches of pattern in all console output written since the test began.
    /// </summary>
    int Count(string pattern) => Regex.Matches(log.ToString(), pattern).Count;

    [Fact]
    public void MusicSurvivesALoadAndFadesOnMute()
    {
        var title = new AudioClip { name = "title" };
        var music = Music(title);
        Assert.Equal(1, Count("plays title"));

        Engine.LoadScene();
        Assert.True(music);
        Assert.Same(music, MusicSingleton.Instance);
        music.mute = true;
        // Eight frames of 0.1 s, so the fade must reach 0 within 0.8 seconds.
        Play(8, 0.1f);
        Assert.Equal(0f, music.source.volume);

        music.mute = false;
        Play(8, 0.1f);
        Assert.Equal(1f, music.source.volume);
    }

    [Theory]
    [InlineData(false, 1, 0.5f)]
    [InlineData(true, 0, 1f)]
    public void LaterCopyHandsOverOnlyADifferentClip(bool sameClip, int gamePlays, float volume)
    {
        var title = new AudioClip { name = "title" };
        var music = Music(title);
        Engine.LoadScene();

        // With a new clip the copy must vanish, play game once and leave its 0.5 volume on the
        // kept music; with the same clip nothing new plays and the volume stays 1.
        var copy = Music(sameClip ? title : new AudioClip { name = "game" }, 0.5f);

        Assert.False(copy);
        Assert.Equal(gamePlays, Count("plays game"));
        Assert.Equal(1, Count("plays title"));
        Assert.Equal(volume, music.source.volume);
    }

    [Fact]
    public void DontPlayMusicPlaysNothing()
    {
        var music = Music(new AudioClip { name = "title" }, 1f, true);
        Assert.False(music.source.isPlaying);
    }

    [Fact]
    public void BubblesPlayAfterFiveSecondsThenEveryFourToFiveAndOnCall()
    {
        var audio = new GameObject("audio");
        audio.SetActive(false);
        var manager = audio.AddComponent<AudioManager>();
        manager.events.source = audio.AddComponent<AudioSource>();
        manager.events.clips = new[] { 1, 2, 3 }.Select(x => new AudioClip { name = "bubbles" + x }).ToArray();
        audio.SetActive(true);
        var fish = new GameObject("fish");
        var particles = fish.AddComponent<ParticleSystem>();
        var bubbles = fish.AddComponent<RandomBubbles>();

        // Nine frames of 0.5 s reach 4.5 s, so nothing plays yet; the next frame reaches 5.0 s and
        // the first sound plays.
        Play(9);
        Assert.Equal(0, Count("plays once"));
        Assert.False(particles.isPlaying);

        Play(1);
        Assert.Equal(1, Count("plays once bubbles[123] at pitch (0\\.9|1\\.0|1\\.1)"));
        Assert.True(particles.isPlaying);
        // These frames end at 8.5 s, only 3.5 s after the first sound, so none plays; three more
        // reach 10 s and the second one has played.
        Play(7);
        Assert.Equal(1, Count("plays once"));
        Play(3);
        Assert.Equal(2, Count("plays once"));

        bubbles.BubbleBubbleBubbles();
        Assert.Equal(3, Count("plays once bubbles[123]"));
    }
}
