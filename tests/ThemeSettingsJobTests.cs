/*
 * Covers themes, settings, purchases, invites, popups, ads and small scene behaviours, mostly
 * through typed commands on a new scene. A few tests call the singletons directly. Captured swaps
 * the console writer around one action, so text the engine prints, such as opened links or logged
 * errors, can be checked. Ad and store results come from StandIns controls: Shown lists the ads
 * displayed, PayNextPurchase lets one purchase succeed and FailNextLoads makes the next loads
 * fail.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 19 to 26, 29 and 31: themes, settings, purchase, invite, popups, ads, the note
    /// sequence and the small behaviours.</summary>
    public class ThemeSettingsJobTests
    {
        static ThemeUITransitions Themes => ThemeUITransitions.Instance;

        /// <summary>What an action writes to standard output, or to standard error.</summary>
        static string Captured(Action action, bool error)
        {
            // The original writer is kept so that the finally block restores it even when the
            // action throws. Without that, later tests would write into this StringWriter.
            TextWriter original = error ? Console.Error : Console.Out;
            var writer = new StringWriter();
            if (error) Console.SetError(writer); else Console.SetOut(writer);
            try { action(); }
            finally { if (error) Console.SetError(original); else Console.SetOut(original); }
            return writer.ToString();
        }

        [Fact]
        public void Job19_PickingAThemeGrowsItShowsItsGreenAfterTheWaitAndIgnoresClicksMeanwhile()
        {
            var scene = Host.Scene();
            Host.Do("seconds 1");
            Host.Do("click Themes");
            Assert.True(scene.ThemesPanel.activeSelf);
            // On opening, the button at index 5 is already grown past 1.1 scale.
            Assert.True(Themes.ThemeButtons[5].transform.localScale.x > 1.1f);
            // Two clicks in the same frame: Glitter takes effect and Butterfly is ignored, so
            // themeIndex is 0 and the old pick shrinks back to 1 or less.
            Host.Do("click Glitter Theme");
            Host.Do("click Butterfly Theme");
            Host.Do("frames 10");
            Assert.Equal(0, Themes.themeIndex);
            Assert.True(Themes.ThemeButtons[0].transform.localScale.x > 1.1f);
            Assert.True(Themes.ThemeButtons[5].transform.localScale.x <= 1f);
            Assert.False(Themes.ThemeGreenBGs[0].gameObject.activeSelf);
            // The new pick's green background stays hidden for the first 10 frames and shows by 32
            // frames, half a second. The old pick's background stays hidden.
            Host.Do("frames 22");
            Assert.True(Themes.ThemeGreenBGs[0].gameObject.activeSelf);
            Assert.False(Themes.ThemeGreenBGs[5].gameObject.activeSelf);

            // Preview shows the picked theme's heading, preview image and Play button, and Back
            // hides them again.
            Host.Do("click Preview");
            Assert.Contains("Preview Heading: Glitter Theme", Host.Do("show"));
            Assert.True(Themes.ThemesPreview[0].gameObject.activeSelf);
            Assert.True(Themes.Play.gameObject.activeSelf);
            Host.Do("click Back");
            Assert.False(Themes.ThemesPreview[0].gameObject.activeSelf);
            Assert.False(Themes.Play.gameObject.activeSelf);
        }

        [Fact]
        public void Job20_PlayingFromThePreviewUsesTheThemeAndExitReturnsToTheMenu()
        {
            var scene = Host.Scene();
            Host.Do("seconds 1");
            Host.Do("click Themes");
            Host.Do("click Glitter Theme");
            Host.Do("click Preview");
            // With no hearts, Play from the preview does not start a round. With 2 hearts it
            // starts Let Her Go at fall speed 6 with the Glitter background and a grid whose red
            // channel is 0.59. The tap tile sprite follows two frames later.
            Host.Do("click Play");
            Assert.False(scene.Gameplay.activeSelf);

            PlayerPrefs.SetInt("Heart", 2);
            Host.Do("click Play");
            Assert.True(scene.Gameplay.activeSelf);
            Assert.Equal("Let Her Go", MenuPanelTransitions.Instance.selectedSong);
            Assert.Equal(6f, MenuPanelTransitions.Instance.fallSpeed);
            Assert.Contains("sprite: Themes/Glitter Theme Preview/BG", Host.Do("show Background"));
            Assert.All(GameManagerDemo.Instance.bgGrid, g => Assert.Equal(0.59f, g.color.r));
            Host.Do("frames 2");
            Assert.Contains("sprite: Themes/Glitter Theme Preview/TapTile", Host.Do("show Tap Tile"));

            // Exit returns to the home panel rather than the themes panel, and hides the preview's
            // Play button.
            Host.Do("click Exit");
            Assert.False(scene.Gameplay.activeSelf);
            Assert.False(scene.ThemesPanel.activeSelf);
            Assert.True(scene.HomePanel.activeSelf);
            Assert.False(Themes.Play.gameObject.activeSelf);
        }

        [Fact]
        public void Job21_RateUsLightsAndSavesStarsShowsThemAgainAfterARestartAndOpensTheStore()
        {
            var scene = Host.Scene();
            Host.Do("click Settings");
            Host.Do("click Rate Us");
            Assert.True(scene.RateUsPopup.activeSelf);
            Assert.False(scene.SettingsPanel.activeSelf);
            Host.Do("frames 1");
            // Rate Star 3 lights stars 1 to 3, a lit star having a zero blue channel, and stores 2
            // under RateNo.
            Host.Do("click Rate Star 3");
            bool[] Lit() => scene.RateUsPopup.GetComponent<RateUsPopupController>().rateUsStars.Select(s => s.GetComponent<Image>().color.b == 0f).ToArray();
            Assert.Equal(new[] { true, true, true, false, false }, Lit());
            Assert.Equal(2, PlayerPrefs.GetInt("RateNo"));

            // After a restart, one frame is enough for the saved rating to light the same three
            // stars.
            scene = Host.Restart();
            Host.Do("click Settings");
            Host.Do("click Rate Us");
            Host.Do("frames 1");
            Assert.Equal(new[] { true, true, true, false, false }, Lit());
            // Rate Now prints the store link to standard output, which Captured collects.
            string printed = Captured(() => Host.Do("click Rate Now"), false);
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", printed);
            // Later closes the popup and brings back the settings panel it hid.
            Host.Do("click Later");
            Assert.False(scene.RateUsPopup.activeSelf);
            Assert.True(scene.SettingsPanel.activeSelf);
        }

        [Fact]
        public void Job22_RemoveAdsIsDeclinedByTheStoreUnlessATestPaysThenResultsShowNoAds()
        {
            var scene = Host.Scene();
            Host.Do("click Settings");
            // Without a paying store the purchase is declined and AdShower stays 0. After a six
            // second round, the only ad shown is one banner.
            Host.Do("click Remove Ads");
            Assert.Equal(0, PlayerPrefs.GetInt("AdShower"));
            Host.Do("click Home");
            Host.Do("click Let Her Go");
            Host.Do("seconds 6");
            Assert.Equal(new[] { "banner" }, StandIns.Ads.Shown);

            // Once a purchase is paid, AdShower becomes 1. The next round ends in the game over
            // popup with Shown still holding one banner.
            StandIns.Store.PayNextPurchase();
            Host.Do("click Settings");
            Host.Do("click Remove Ads");
            Assert.Equal(1, PlayerPrefs.GetInt("AdShower"));
            Host.Do("click Home");
            Host.Do("click Let Her Go");
            Host.Do("seconds 6");
            Assert.True(scene.GameOverPopup.activeSelf);
            Assert.Equal(new[] { "banner" }, StandIns.Ads.Shown);
        }

        [Fact]
        public void Job23_TheInviteReachesTheSignInStandInAndItsAnswerComesBack()
        {
            Host.Scene();
            Host.Do("click Settings");
            // The invite's failure is logged to standard error as a cancelled send.
            string logged = Captured(() => Host.Do("click Invite"), true);
            Assert.Contains("Invite not sent: cancelled", logged);
        }

        [Fact]
        public void Job24_HowToPlayOpensAndClosesAndTheVolumeIsSavedAndTakenNextRound()
        {
            var scene = Host.Scene();
            Host.Do("click Settings");
            Host.Do("click How To Play");
            // Find sees only active objects, so the panel is visible after How To Play and gone
            // after Close.
            Assert.True(GameObject.Find("How To Play Panel"));
            Host.Do("click Close");
            Assert.False(GameObject.Find("How To Play Panel"));

            Host.Do("click Home");
            Host.Do("click Let Her Go");
            Host.Do("frames 2");
            // The round's audio source starts at volume 1. After the slider sets 0.4, the pref
            // holds it and the next round after a restart takes it.
            Assert.Equal(1f, ObjectPooler.Instance.Demo.volume);
            Host.Do("click Exit");
            Host.Do("click Settings");
            Host.Do("slide Volume 0.4");
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("SoundVolume"));
            Host.Restart();
            Host.Do("click Let Her Go");
            Host.Do("frames 2");
            Assert.Equal(0.4f, ObjectPooler.Instance.Demo.volume);
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("SoundVolume"));
        }

        [Fact]
        public void Job25_TheNoHeartPopupShowsTheHeartCountAndCloses()
        {
            Host.Scene();
            // A round costs one heart, so 4 becomes 3, which the popup opened from Hearts shows.
            PlayerPrefs.SetInt("Heart", 4);
            Host.Do("click Let Her Go");
            Host.Do("click Exit");
            Host.Do("click Hearts");
            Assert.Contains("Hearts Left: 3", Host.Do("show"));
            Host.Do("click Close");
            Assert.False(GameObject.Find("No Heart Popup"));
        }

        [Fact]
        public void Job26_BannerInterstitialAndRewardedVideosThroughTheAdManagers()
        {
            var scene = Host.Scene();
            var ads = AdmobAdController.SharedManager;
            // Destroy, show, hide, destroy, show: only the two shows record a banner.
            ads.DestroyBanner();
            ads.ShowBanner();
            ads.HideBanner();
            ads.DestroyBanner();
            ads.ShowBanner();
            Assert.Equal(new[] { "banner", "banner" }, StandIns.Ads.Shown);

            var seen = new System.Collections.Generic.List<InterstitialEvent>();
            bool pausedWhileOpen = false;
            // The handler records each event and samples the audio pause flag when CLOSED arrives.
            ads.ShowInterstitial(e =>
            {
                seen.Add(e);
                if (e == InterstitialEvent.CLOSED) pausedWhileOpen = AudioListener.pause;
            });
            // The interstitial opens, closes and then loads a replacement. Audio is paused while
            // it is open and unpaused afterwards, and the preloader ends hidden.
            Assert.Equal(new[] { InterstitialEvent.OPENED, InterstitialEvent.CLOSED, InterstitialEvent.LOADED }, seen);
            Assert.True(pausedWhileOpen);
            Assert.False(AudioListener.pause);
            Assert.False(scene.Preloader.activeSelf);
            // After RequestInterstitial, the next show reports only OPENED and CLOSED, with no
            // LOADED after them.
            GoogleMobileAdsManager.Instance.RequestInterstitial();
            seen.Clear();
            ads.ShowInterstitial(seen.Add);
            Assert.Equal(new[] { InterstitialEvent.OPENED, InterstitialEvent.CLOSED }, seen);

            bool watched = false;
            // The shared manager's rewarded video calls back with success and leaves the preloader
            // hidden.
            ads.ShowRewardedVideo(() => watched = true);
            Assert.True(watched);
            Assert.False(scene.Preloader.activeSelf);

            var events = new System.Collections.Generic.List<RewardedVideoEvent>();
            GoogleMobileAdsManager.Instance.ShowRewardedVideo(events.Add);
            Assert.Equal(new[] { RewardedVideoEvent.OPENED, RewardedVideoEvent.REWARDED, RewardedVideoEvent.CLOSED }, events);
            events.Clear();
            // Two failed loads still lead to REWARDED as the second event. Three failed loads
            // leave FAILED as the only event.
            StandIns.Ads.FailNextLoads(2);
            GoogleMobileAdsManager.Instance.ShowRewardedVideo(events.Add);
            Assert.Equal(RewardedVideoEvent.REWARDED, events[1]);
            events.Clear();
            StandIns.Ads.FailNextLoads(3);
            GoogleMobileAdsManager.Instance.ShowRewardedVideo(events.Add);
            Assert.Equal(new[] { RewardedVideoEvent.FAILED }, events);
        }

        [Fact]
        public void Job29_TheNoteSequenceWaitsEachNotesDurationWhileNotesRemain()
        {
            Host.Scene();
            Host.Do("click Let Her Go");
            var game = GameManagerDemo.Instance;
            // The sequence keeps noteIdentifier for a note's duration and then sets it to 0.
            // Started this way, 8 is kept for 15 frames and cleared by 17.
            game.StartCoroutineNoteSequence();
            game.noteIdentifier = 8;
            Host.Do("frames 15");
            Assert.Equal(8, game.noteIdentifier);
            Host.Do("frames 2");
            Assert.Equal(0, game.noteIdentifier);

            // Started with noteIdentifier 1, the wait is longer: 8 is still set after 20 frames
            // and cleared by 33.
            game.noteIdentifier = 1;
            game.StartCoroutineNoteSequence();
            game.noteIdentifier = 8;
            Host.Do("frames 20");
            Assert.Equal(8, game.noteIdentifier);
            Host.Do("frames 13");
            Assert.Equal(0, game.noteIdentifier);
        }

        [Fact]
        public void Job31_RotaterMoonSprinklerAndTileChanger()
        {
            var scene = Host.Scene();
            var rotater = GameObject.Find("Rotater").transform;
            float angle = rotater.eulerAngles.z;
            Host.Do("seconds 1");
            // The z angle falls by 150 degrees in one second. Adding 360 before the modulo keeps
            // the difference positive when the angle wraps past 0.
            Assert.Equal(150f, (angle - rotater.eulerAngles.z + 360f) % 360f, 1);
            var moon = GameObject.Find("Moon").transform;
            // The moon's forward axis points at the moon camera.
            Vector3 toCamera = (scene.MoonCamera.transform.position - moon.position).normalized;
            Assert.True(Vector3.Distance(toCamera, moon.forward) < 0.001f);

            var sprinkler = scene.Sprinkler.GetComponent<SprinklerAudio>();
            // Pressing starts only the start sound. After 16 frames the loop plays at full volume.
            Host.Do("press");
            Assert.True(sprinkler.audioStart.isPlaying);
            Assert.False(sprinkler.audioLoop.isPlaying);
            Host.Do("frames 16");
            Assert.True(sprinkler.audioLoop.isPlaying);
            Assert.Equal(1f, sprinkler.audioLoop.volume);
            // Release stops the start sound and fades the loop: half volume after 15 frames and
            // none after 35.
            Host.Do("release");
            Assert.False(sprinkler.audioStart.isPlaying);
            Host.Do("frames 15");
            Assert.Equal(0.5f, sprinkler.audioLoop.volume, 3);
            Host.Do("frames 20");
            Assert.True(sprinkler.audioLoop.volume <= 0f);

            // Every changer tile is activated before time runs up to 25 seconds. Four tiles are
            // still active then, and one frame later only one is.
            foreach (Transform tile in scene.TileChangerObject.transform) tile.gameObject.SetActive(true);
            // The cast to int truncates, so the run stops just short of 25 seconds.
            Host.Do("frames " + (int)((25f - Time.time) * 64));
            Assert.Equal(4, scene.TileChangerObject.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            Host.Do("frames 1");
            Assert.Equal(1, scene.TileChangerObject.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        }
    }
}
