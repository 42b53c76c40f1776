/*
 * Builds single components on a reset engine, with no scene, and checks them by stepping time. The
 * constructor calls Host.Fresh because xUnit makes a new instance for each test, so every test
 * gets its own clock and save folder.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs whose parts need no scene: the countdown clock, the MIDI reader, the kept score
    /// and MonoSingleton.</summary>
    public class StandaloneJobTests
    {
        public StandaloneJobTests() => Host.Fresh();

        [Fact]
        public void Job27_ClockShowsTenMinutesThenTimerCountsDown()
        {
            var clockObject = new GameObject("Clock");
            var clock = clockObject.AddComponent<ClockAnimator>();
            clock.digitalDisplay = clockObject.AddComponent<Text>();
            new GameObject("Timer").AddComponent<Timer>();

            StandIns.Engine.Frame();
            // 2.9 seconds truncates to 185 frames, and the countdown still reads zero then. 0.2
            // seconds, or 12 frames, later it shows 09:59, and two more seconds give 09:57.
            Host.Seconds(2.9f);
            Assert.Equal(0f, clock.timer.time);
            Host.Seconds(0.2f);
            Assert.Equal("09:59", clock.digitalDisplay.text);
            Host.Seconds(2f);
            Assert.Equal("09:57", clock.digitalDisplay.text);
        }

        [Fact]
        public void ClockTimerExpiresOnceAndTimeToStringDropsHours()
        {
            var timer = new ClockTimer();
            int expired = 0;
            timer.OnTimerExpired += () => expired++;
            timer.Start(0.03f);
            StandIns.Engine.Frame();
            // A 0.03 second timer, after one frame, expires within five updates, fires once and
            // leaves time at zero. 3725 seconds is 1:02:05, and format 0 drops the hour.
            for (int i = 0; i < 5; i++) timer.Update();
            Assert.Equal(1, expired);
            Assert.Equal(0f, timer.time);
            Assert.Equal("02:05", ClockTimer.TimeToString(3725, 0));
            Assert.Equal("01:02:05", ClockTimer.TimeToString(3725, 1));
        }

        [Fact]
        public void Job28_MidiReaderReadsDnaAndPlaybackSetsTheTapSound()
        {
            var gameManager = new GameObject("GameManager");
            // The game manager is inactive and assigned as the instance by hand, so the reader can
            // find it with no scene.
            gameManager.SetActive(false);
            GameManagerDemo.Instance = gameManager.AddComponent<GameManagerDemo>();
            var readerObject = new GameObject("MidiReader");
            var reader = readerObject.AddComponent<MidiReader>();
            reader.buttonTapSound = readerObject.AddComponent<AudioSource>();

            StandIns.Engine.Frame();
            Assert.True(reader.midi.Tracks >= 2);
            Assert.Equal(480f, reader.ticks);

            // Playback sets the tap sound's clip as notes come due: Piano/60 by 1.6 seconds and
            // Piano/62 by 5 seconds.
            reader.StartCoroutine(reader.StartPlayback());
            Host.Seconds(1.6f);
            Assert.Equal("Piano/60", reader.buttonTapSound.clip.name);
            Host.Seconds(3.4f);
            Assert.Equal("Piano/62", reader.buttonTapSound.clip.name);
        }

        [Fact]
        public void Job30_ScoreReadsZeroUnsetAndKeepsWhatIsStored()
        {
            Assert.Equal(0, AppSettings.CurrentScore);
            AppSettings.CurrentScore = 42;
            StandIns.Engine.SaveFolder = StandIns.Engine.SaveFolder;
            Assert.Equal(42, AppSettings.CurrentScore);
        }

        public class Probe : MonoSingleton<Probe> { }

        [Fact]
        public void Job32_MonoSingletonFindsTheScenesInstanceOrMakesOne()
        {
            var placed = new GameObject("Placed").AddComponent<Probe>();
            Assert.Same(placed, Probe.Instance);

            Object.Destroy(placed.gameObject);
            // Destroy takes effect only at the flush, after which Instance finds no placed object
            // and creates one named after the type.
            StandIns.Engine.FlushDestroys();
            var made = Probe.Instance;
            Assert.True(made);
            Assert.Equal("Probe", made.gameObject.name);
            Assert.Same(made, Probe.Instance);
        }
    }
}
