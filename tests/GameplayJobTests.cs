/*
 * Drives a whole game scene through Host commands (clicks, presses, releases, and steps of frames
 * or seconds). After each step it checks the game's singletons, PlayerPrefs, the saved JSON files
 * and the recorded ads. Every test begins with Host.Scene() and mostly starts a round from a song
 * button. The static helpers advance StandIns.Engine one frame at a time, tapping or waiting on
 * whatever tile Host.NextTile reports, so tests can reach a given tile before acting. Several
 * tests end by asserting that StandIns.Engine.Errors stayed empty for the whole run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 10 to 18: loading songs, a round, taps, holds, rewards, stars, game over and
    /// the results.</summary>
    public class GameplayJobTests
    {
        /// <summary>
        /// Read afresh on every use, so it always gives whatever GameManagerDemo.Instance is at
        /// that moment.
        /// </summary>
        static GameManagerDemo Game => GameManagerDemo.Instance;

        /// <summary>
        /// Advances one frame per step and taps the next tile whenever it has fallen below y 12,
        /// until the next tile's first child is named child. It gives up and fails after 64 * 20 =
        /// 1280 frames.
        /// </summary>
        static void TapUntilNextIs(Example.GameScene scene, string child)
        {
            for (int i = 0; i < 64 * 20; i++)
            {
                var next = Host.NextTile(scene);
                if (next != null && next.GetChild(0).name == child) return;
                if (next != null && next.position.y < 12) Host.Do("click Tap Tile");
                StandIns.Engine.Frame();
            }
            Assert.Fail("no " + child + " came");
        }

        /// <summary>Taps the round's first four tiles (all tap tiles) as they come down, then lets the
        /// fifth, which carries the reward, come into view.</summary>
        static void TapFourTilesAndWaitForTheFifth(Example.GameScene scene)
        {
            // The counter moves only when a tap is actually made, so frames spent waiting for a
            // tile to fall below y 12 don't count toward the four.
            for (int tapped = 0; tapped < 4;)
            {
                var next = Host.NextTile(scene);
                if (next != null && next.position.y < 12) { Host.Do("click Tap Tile"); tapped++; }
                StandIns.Engine.Frame();
            }
            Host.Do("frames 40");
        }

        /// <summary>
        /// Has no frame limit, so a tile that never falls below y keeps the test looping.
        /// </summary>
        static void WaitUntilBelow(Transform tile, float y)
        {
            while (tile.position.y > y) StandIns.Engine.Frame();
        }

        [Fact]
        public void Job10_EachLoaderReadsItsOwnSongAndBoundsAndKeepsOneNoteEachTile()
        {
            // Opens and exits Let Her Go first, so the six cases below all start after one round
            // has already been played.
            Host.Scene();
            Host.Do("click Let Her Go");
            Host.Do("click Exit");
            var cases = new (string song, string close, string types)[]
            {
                ("Shape of You", "Exit", "TTTTTSTMTLTTTTSTMTTL"), ("Faded", null, "TTTTTSTMTLTTTTSTMTTL"),
                ("Perfect", "Close", "TTTTTSTMTLTTTTSTMTTL"), ("How Long", "Exit", "TTTTTSTSTMTTTTSTSTTM"),
                ("All of Me", "Exit", "TTTTTMTLTLTTTTMTLTTL"), ("Fake Love", "Exit", "TTTTTSTSTMTTTTSTSTTM"),
            };
            // Each case clicks a song, checks its tile types and its 20 notes and clips, then
            // closes with the named button. Faded has no button, so the next song is clicked
            // straight from its round.
            foreach (var (song, close, types) in cases)
            {
                // Fake Love is the last case, so isFakeLove must be false before each click and
                // true only after that song has been loaded.
                Assert.False(MidiPlayerNew.isFakeLove);
                Host.Do("click " + song);
                // Turns each tile type into one letter: 'T' for TapTile, otherwise the character
                // at index 9 of the enum name. The expected strings are written in those letters.
                Assert.Equal(types, string.Concat(MidiPlayerNew.Instance.tileTypeList.Select(t => t == TileType.TapTile ? 'T' : t.ToString()[9])));
                Assert.Equal(20, MidiPlayerNew.Instance.noteList.Count);
                Assert.Equal(20, MidiPlayerNew.Instance.noteClip.Count);
                if (close != null) Host.Do("click " + close);
            }
            Assert.True(MidiPlayerNew.isFakeLove);
        }

        [Fact]
        public void Job11_ARoundResetsSpendsAHeartAndSpawnsTilesInSongOrderLooping()
        {
            var scene = Host.Scene();
            // Starting from 5 hearts, the round should spend one, leaving 4 both in PlayerPrefs
            // and on the menu's Heart text.
            PlayerPrefs.SetInt("Heart", 5);
            Host.Do("click Fake Love");
            Assert.Equal(4, PlayerPrefs.GetInt("Heart"));
            Assert.Equal("4", MenuPanelTransitions.Instance.Heart.text);
            Assert.Equal(0f, Game.score);
            Assert.All(Game.bgGrid, g => Assert.Equal(0.94f, g.color.r));

            var seen = new List<(string type, int column)>();
            var active = new HashSet<GameObject>();
            Transform first = null;
            // Plays in steps of 1/64 s for at most 64 * 40 steps, stopping early once 26 tiles
            // have been seen.
            for (int step = 0; step < 64 * 40 && seen.Count < 26; step++)
            {
                Host.Play(scene, 1f / 64);
                var now = scene.Tiles.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
                // Collects only tiles that became active during this step, lowest first, so tiles
                // spawned in the same step are recorded in falling order.
                foreach (var t in now.Where(t => !active.Contains(t.gameObject)).OrderBy(t => t.position.y))
                    seen.Add((t.name, t.GetComponent<Cube>().ColNo));
                active = new HashSet<GameObject>(now.Select(t => t.gameObject));
                // Checked on the first tile only: over 64 more frames it must fall 6 units. The
                // comparison is rounded to one decimal place.
                if (first == null) { first = now.First(); float y = first.position.y; Host.Do("frames 64"); Assert.Equal(6f, y - first.position.y, 1); }
            }
            var order = MidiPlayerNew.Instance.tileTypeList;
            // 26 is more than the song's 20 tile types, so i % order.Count makes tiles 21 to 26
            // repeat order[0] to order[5]. This is the looping. Each name is a tile type with
            // "_Parent(Clone)" appended.
            Assert.Equal(Enumerable.Range(0, 26).Select(i => order[i % order.Count] + "_Parent(Clone)"), seen.Select(s => s.type));
            // No two tiles in a row may share a column.
            for (int i = 1; i < seen.Count; i++) Assert.NotEqual(seen[i - 1].column, seen[i].column);
            Assert.Empty(StandIns.Engine.Errors);
        }

        [Fact]
        public void Job12_TappingPlaysTheNoteScoresShowsTheTappedLookAndStartsTheMusicHalfASecondLater()
        {
            var scene = Host.Scene();
            Host.Do("click Let Her Go");
            Host.Do("frames 1");
            float roundStart = Game.startTime;
            Host.Do("seconds 1");
            Host.Do("click Tap Tile");
            var pooler = ObjectPooler.Instance;
            Assert.Equal("Piano/60", pooler.Demo.clip.name);
            Assert.True(pooler.Demo.isPlaying);
            Assert.Contains("text: 1", Host.Do("show Score"));
            Assert.Equal(1, AppSettings.CurrentScore);
            var tile = scene.Tiles.transform.Cast<Transform>().First(t => t.GetComponent<Cube>().isClicked).GetChild(0);
            Assert.Equal("Themes/Heart Theme Preview/TapTileTapped", tile.GetChild(0).GetComponent<Image>().sprite.name);
            // Tapping must not restart the round clock that was read one frame after the song was
            // clicked.
            Assert.Equal(roundStart, Game.startTime);

            // The music is still silent after 31 frames and plays after the 32nd. That is half a
            // second if each frame is 1/64 s.
            Host.Do("frames 31");
            Assert.False(pooler.DemoMusic1.isPlaying);
            Host.Do("frames 1");
            Assert.True(pooler.DemoMusic1.isPlaying);
        }

        [Fact]
        public void Job13_HoldingASlideTileFillsItAndScoresUntilReleased()
        {
            var scene = Host.Scene();
            Host.Do("click Let Her Go");
            TapUntilNextIs(scene, "Slide Tile Small");
            var tile = Host.NextTile(scene);
            // Waits until the slide tile is below y 10 before reading its fill and head, which
            // start out at 0.24 and a fixed height.
            WaitUntilBelow(tile, 10);
            var fill = tile.GetChild(0).GetChild(0).GetComponent<Image>();
            var head = tile.GetChild(0).GetChild(1);
            float score = Game.score, headY = head.localPosition.y;
            bool audioBool = Game.audioBool;
            Assert.Equal(0.24f, fill.fillAmount);
            Host.Do("press Slide Tile Small");
            Host.Do("frames 20");
            Assert.True(fill.fillAmount > 0.5f);
            Assert.True(head.localPosition.y > headY);
            // Twenty held frames must fill past half, raise the head and add at least 6 points.
            Assert.True(Game.score >= score + 6);
            Host.Do("release");
            // Release flips audioBool. The track chosen by the value from before the release must
            // then be playing.
            Assert.NotEqual(audioBool, Game.audioBool);
            Assert.True(audioBool ? ObjectPooler.Instance.DemoMusic.isPlaying : ObjectPooler.Instance.DemoMusic1.isPlaying);
            float held = fill.fillAmount;
            score = Game.score;
            Host.Do("frames 10");
            // After release, ten more frames must leave both the fill and the score unchanged, so
            // nothing is credited once the hold ends.
            Assert.Equal(held, fill.fillAmount);
            Assert.Equal(score, Game.score);
        }

        [Fact]
        public void Job13_AReleaseSwapsTheMusicOnceAndHoldTilesComeBackFromThePoolWithTheirTip()
        {
            var scene = Host.Scene();
            Host.Do("click Let Her Go");
            var held = new HashSet<Transform>();
            var reused = new HashSet<string>();
            // Runs for at most 64 * 60 frames, until three different hold-tile names have come
            // back a second time.
            for (int frame = 0; frame < 64 * 60 && reused.Count < 3; frame++)
            {
                var next = Host.NextTile(scene);
                // Tiles still above y 10 are left alone. Tap tiles are tapped, and only hold tiles
                // reach the checks below.
                if (next == null || next.position.y > 10) { StandIns.Engine.Frame(); continue; }
                string name = next.GetChild(0).name;
                if (name == "Tap Tile") { Host.Do("click Tap Tile"); StandIns.Engine.Frame(); continue; }
                // A failed Add means the same Transform has come back, which is a pooled reuse.
                // Its child 4, hidden after the previous hold, must be shown again.
                if (!held.Add(next))
                {
                    Assert.True(next.GetChild(0).GetChild(4).gameObject.activeSelf, name);
                    reused.Add(name);
                }
                Host.Do("press " + name);
                Host.Do("frames 90");
                Assert.False(next.GetChild(0).GetChild(4).gameObject.activeSelf);
                Host.Do("release");
                bool audioBool = Game.audioBool;
                // A second press and release with no hold in progress must leave audioBool as it
                // was, so each real release swaps the music only once.
                Host.Do("press");
                Host.Do("release");
                Assert.Equal(audioBool, Game.audioBool);
            }
            Assert.Equal(3, reused.Count);
            Assert.Empty(StandIns.Engine.Errors);
        }

        [Fact]
        public void Job14_TheFifthTapTileCarriesARewardThatCountsACoinAndFliesToTheCounterAndBack()
        {
            var scene = Host.Scene();
            Host.Do("click Let Her Go");
            TapFourTilesAndWaitForTheFifth(scene);
            var fifth = Host.NextTile(scene);
            var glitter = fifth.GetChild(0).GetChild(3);
            Assert.True(glitter.gameObject.activeSelf);
            // Only the fifth tile may show an active child 3. The childCount > 3 test keeps
            // GetChild(3) from running on tiles with fewer children.
            Assert.Equal(0, scene.Tiles.transform.Cast<Transform>().Count(t => t != fifth && t.GetChild(0).childCount > 3 && t.GetChild(0).GetChild(3).gameObject.activeSelf));
            Vector3 start = glitter.localPosition;

            Assert.StartsWith("clicked Glitter", Host.Do("click Glitter"));
            Assert.Equal(1, Game.GlitterCountOnTap);
            Assert.Contains("Reward Count: 1", Host.Do("show"));
            Assert.True(Game.EndMarkerReward.activeSelf);
            Assert.True(GameObject.Find("Reward Effect Heart").GetComponent<ParticleSystem>().isPlaying);
            // One second after the tap the end marker is hidden and the glitter is back under the
            // fifth tile. After 1.1 s more it must sit at its starting position at unit scale.
            Host.Do("seconds 1");
            Assert.False(Game.EndMarkerReward.activeSelf);
            Assert.Same(fifth.GetChild(0), glitter.parent);
            Host.Do("seconds 1.1");
            Assert.Equal(start, glitter.localPosition);
            Assert.Equal(Vector3.one, glitter.localScale);
        }

        [Fact]
        public void Job15_StarsEachThirdGiveDiamondsThenEndlessModeAndAreSaved()
        {
            var scene = Host.Scene();
            PlayerPrefs.SetInt("Heart", 3);
            Host.Do("click Songs");
            Host.Do("click Christmas Album");
            Host.Do("click Jingle Bells");
            var starsSeen = new HashSet<string>();
            bool endlessShown = false;
            // 40 steps of 0.25 s give ten seconds of play, sampling the three stars and the score
            // text after each step.
            for (int i = 0; i < 10 * 4; i++)
            {
                Host.Play(scene, 0.25f);
                foreach (var star in new[] { Game.Star1, Game.Star2, Game.Star3 }) if (star.activeSelf) starsSeen.Add(star.name);
                endlessShown |= Game.scoreDisplayer.text == "Endless Mode";
            }
            Assert.Equal(3, starsSeen.Count);
            Assert.Equal(3, Game.starCounter);
            Assert.True(Game.endlessmode && endlessShown);
            Assert.Equal(8f, MenuPanelTransitions.Instance.fallSpeed);
            Assert.Equal(7, GameManagerDemo.rewardDiamonds);
            // The album save must show Jingle Bells unlocked with three stars and Diamond as its
            // sprite.
            Assert.Contains("\"name\":\"Jingle Bells\",\"status\":true,\"sprite\":\"Diamond\",\"itemText\":0,\"starCount\":3", File.ReadAllText(AlbumSelector.pathName));
            Host.Play(scene, 7);
            // Once endless mode has shown its label, the display goes back to the rounded score.
            Assert.Equal(Mathf.RoundToInt(Game.score).ToString(), Game.scoreDisplayer.text);
            Host.Do("seconds 6");
            Host.Do("click Continue");
            int diamonds = PlayerPrefs.GetInt("Diamonds");
            Assert.True(diamonds >= 7);
            // Hiding and showing the game-over popup again must not credit the diamonds a second
            // time.
            scene.GameOverPopup.SetActive(false);
            scene.GameOverPopup.SetActive(true);
            Assert.Equal(diamonds, PlayerPrefs.GetInt("Diamonds"));
            Assert.Empty(StandIns.Engine.Errors);
        }

        [Fact]
        public void Job16_AWrongColumnStopsTheTilesBlinksAFadedCopyThenTheResults()
        {
            var scene = Host.Scene();
            Host.Do("click Let Her Go");
            Host.Do("seconds 1");
            var tile = Host.NextTile(scene);
            // Picks the column to the right of the tile's, wrapping around: ColNo 3 gives 0 and so
            // GameOverCol1. The buttons are numbered from 1.
            int wrong = (tile.GetComponent<Cube>().ColNo + 1) % 4;
            Host.Do("click GameOverCol" + (wrong + 1));
            float y = tile.position.y;
            // The faded copy is expected to be the newest child of Tiles, at 0.4 alpha and at the
            // x of the clicked column.
            var copy = scene.Tiles.transform.GetChild(scene.Tiles.transform.childCount - 1);
            Assert.Equal(0.4f, copy.GetChild(0).GetComponent<Image>().color.a);
            Assert.Equal(GameObject.Find("GameOverCol" + (wrong + 1)).transform.localPosition.x, copy.localPosition.x);
            // The copy is hidden after 13 frames and shown again after 13 more. Meanwhile the
            // tapped-for tile stays at the same y, so the tiles have stopped.
            Host.Do("frames 13");
            Assert.False(copy.gameObject.activeSelf);
            Assert.Equal(y, tile.position.y);
            Host.Do("frames 13");
            Assert.True(copy.gameObject.activeSelf);
            Assert.False(scene.GameOverPopup.activeSelf);
            Host.Do("seconds 1.2");
            Assert.True(scene.GameOverPopup.activeSelf);
            Host.Do("frames 1");
            // One frame after the results popup appears, every tile under Tiles is gone.
            Assert.Equal(0, scene.Tiles.transform.childCount);
            Host.Do("seconds 10");
            Assert.Equal(0, Game.starCounter);
            // The wrong-column loss must not save a star for the song.
            Assert.DoesNotContain("\"starCount\":1", File.ReadAllText(HomePanelController.pathName));
        }

        [Fact]
        public void Job17_AMissEndsTheRoundOrAboveTheHighScoreShowsThePopupFirst()
        {
            var scene = Host.Scene();
            PlayerPrefs.SetInt("Heart", 5);
            Host.Do("click Songs");
            Host.Do("click Anime Album");
            Host.Do("click Unravel");
            // Six seconds with no taps let a tile go by, which ends the round straight to the
            // game-over popup when no high score is beaten.
            Host.Do("seconds 6");
            Assert.True(scene.GameOverPopup.activeSelf);
            Assert.False(scene.Gameplay.activeSelf);
            Assert.False(scene.HighScorePopup.activeSelf);
            Assert.Equal(0, scene.Tiles.transform.childCount);

            Host.Do("click Home");
            Host.Do("click Let Her Go");
            // Eleven seconds of play followed by a miss beat the stored high score. That shows the
            // high-score popup first, with time stopped and the tap sound silent, until Continue
            // moves on to game over.
            Host.Play(scene, 11);
            Host.Do("seconds 6");
            Assert.True(scene.HighScorePopup.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(ObjectPooler.Instance.Demo.isPlaying);
            Assert.False(scene.GameOverPopup.activeSelf);
            Host.Do("click Continue");
            Assert.True(scene.GameOverPopup.activeSelf);
            Assert.False(scene.HighScorePopup.activeSelf);
            int high = Mathf.RoundToInt(Game.score);
            Assert.Contains("High Score: HighScore : " + high, Host.Do("show"));
            // The song save must now hold that rounded score as Let Her Go's high score with one
            // star.
            Assert.Contains("\"songName\":\"Let Her Go\",\"status\":true,\"isLocked\":0,\"starCount\":1,\"isRewardable\":false,\"highScore\":" + high, File.ReadAllText(HomePanelController.pathName));
            var unravel = JsonUtility.FromJson<AllAlbums>(File.ReadAllText(AlbumSelector.pathName)).allAlbums[1].allSongs[0];
            // Unravel, album 1 song 0 in the album save, keeps zero stars and a zero high score
            // from its losing round.
            Assert.Equal(("Unravel", 0, 0), (unravel.name, unravel.starCount, unravel.highScore));
            Host.Do("click Home");
            Host.Do("click Themes");
            Host.Do("click Glitter Theme");
            Host.Do("seconds 1");
            Assert.True(ThemeUITransitions.Instance.ThemeGreenBGs[0].gameObject.activeSelf);
        }

        [Fact]
        public void Job18_ResultsCreditRewardsAdvanceTheLevelShowAdsAndLeadOn()
        {
            var scene = Host.Scene();
            Host.Do("click Let Her Go");
            TapFourTilesAndWaitForTheFifth(scene);
            Host.Do("click Glitter");
            float roundStart = Game.startTime;
            Host.Do("seconds 8");
            Host.Do("click Continue");
            Assert.True(scene.GameOverPopup.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("RewardPref"));
            string shown = Host.Do("show");
            Assert.Contains("Coin Count: 1", shown);
            Assert.Contains("Coins Reward: 1", shown);
            Assert.Contains("Diamonds Reward: 0", shown);
            Assert.Contains("Result Score: Score : 4", shown);
            // The level slider is expected to advance by the round's elapsed time divided by 500,
            // checked to four decimal places.
            float level = (Time.time - roundStart) / 500f;
            Assert.Equal(level, MenuPanelTransitions.Instance.LevelSlider.GetComponent<Slider>().value, 4);
            Assert.Equal(level, PlayerPrefs.GetFloat("LevelSliderValue"), 4);
            Assert.Equal(new[] { "banner" }, StandIns.Ads.Shown);
            Assert.True(MenuPanelTransitions.isShowingBanner);

            Host.Do("click Replay");
            Assert.True(scene.Gameplay.activeSelf);
            Assert.False(MenuPanelTransitions.isShowingBanner);
            Host.Do("seconds 6");
            // The first results show a banner. Replaying hides it, and the second results add a
            // banner and an interstitial. Rounds 3 and 4 add only banners, making five entries.
            Assert.Equal(new[] { "banner", "banner", "interstitial" }, StandIns.Ads.Shown);
            Assert.False(AudioListener.pause);
            Assert.False(GameObject.Find("Loader"));
            for (int round = 3; round <= 4; round++) { Host.Do("click Replay"); Host.Do("seconds 6"); }
            Assert.Equal(new[] { "banner", "banner", "interstitial", "banner", "banner" }, StandIns.Ads.Shown);

            Host.Do("click Songs");
            Assert.True(scene.AlbumPanel.activeSelf);
            Assert.False(scene.GameOverPopup.activeSelf);
            // With AdShower set to 1, another round's results add no banner: the count stays at
            // the 4 already recorded.
            PlayerPrefs.SetInt("AdShower", 1);
            Host.Do("click Home");
            Host.Do("click Let Her Go");
            Host.Do("seconds 6");
            Assert.True(scene.GameOverPopup.activeSelf);
            Assert.Equal(4, StandIns.Ads.Shown.Count(a => a == "banner"));
            Host.Do("click Home");
            Assert.True(scene.HomePanel.activeSelf);
            Assert.False(scene.Gameplay.activeSelf);
        }
    }
}
