/*
 * Drives the built scene through typed commands and direct field changes, then checks the menus,
 * the saved preferences and the two JSON save files. Each test starts from Host.Scene, so time,
 * objects and the save folder are all new. Host.Restart rebuilds the scene on the same folder,
 * which is how a test shows that a value survived. Several tests change data in memory, call
 * SaveSongData, restart and read the value back. Others edit the save file directly to show that
 * it is read on start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 1 to 9: the menu, home songs, albums, the song list and unlocking.</summary>
    public class MenuJobTests
    {
        /// <summary>
        /// Finds a home song's controller among the home panel's direct children. First throws when
        /// no child has that song name, so a renamed song fails the test at once.
        /// </summary>
        static HomeSongsController HomeSong(Example.GameScene scene, string name) =>
            scene.HomePanel.transform.Cast<Transform>().Select(t => t.GetComponent<HomeSongsController>()).First(h => h != null && h.songName == name);

        /// <summary>
        /// Reads the in-memory home song record, the one SaveSongData writes, so a change made here
        /// reaches the file only after a save.
        /// </summary>
        static HomeSongInfo HomeInfo(string name) => HomePanelController.Instance.allHomeSongs.homeSongsInfo.First(h => h.songName == name);

        /// <summary>
        /// Searches every album in order and returns the first song with the name, so a name used
        /// in two albums resolves to the earlier album.
        /// </summary>
        static SongInfo AlbumSong(string name) => AlbumSelector.Instance.allAlbums.allAlbums.SelectMany(a => a.allSongs).First(s => s.name == name);

        /// <summary>
        /// Rows sit under the song list panel's second child. Skip(1) passes over its first child,
        /// which Job7 shows stays behind when Back removes the rows. Child 5 of each row holds the
        /// uncut song name, even where the shown label is cut.
        /// </summary>
        static Transform Row(Example.GameScene scene, string fullName) =>
            scene.SongListPanel.transform.GetChild(1).Cast<Transform>().Skip(1).First(r => r.GetChild(5).GetComponent<Text>().text == fullName);

        [Fact]
        public void Job1_MenuShowsSavedBalancesAndHomeSongsShowSavedLocksAndStars()
        {
            var scene = Host.Scene();
            // No home song file exists after the first frame, so the file read after the restart
            // comes only from the SaveSongData call below.
            Assert.False(File.Exists(HomePanelController.pathName));
            HomeInfo("Shape of You").status = true;
            HomeInfo("Shape of You").starCount = 2;
            HomePanelController.Instance.SaveSongData();
            // These prefs are written straight to storage to stand for balances from an earlier
            // session.
            PlayerPrefs.SetInt("Heart", 7);
            PlayerPrefs.SetInt("RewardPref", 40);
            PlayerPrefs.SetInt("Diamonds", 25);
            PlayerPrefs.SetFloat("LevelSliderValue", 0.5f);

            // Restart keeps the save folder, so both the home song file and the prefs come back.
            // Two frames run before the menu text is read.
            scene = Host.Restart();
            Host.Do("frames 2");
            string shown = Host.Do("show");
            Assert.Contains("Heart Count: 7", shown);
            Assert.Contains("Coin Count: 40", shown);
            Assert.Contains("Diamond Count: 25", shown);
            Assert.Equal(0.5f, MenuPanelTransitions.Instance.LevelSlider.GetComponent<Slider>().value);
            // Shape of You, saved as unlocked, shows its play sprite and two stars. Perfect, still
            // locked, shows the coin sprite and no stars.
            var shape = HomeSong(scene, "Shape of You");
            Assert.Same(shape.PlayImg, shape.Play.sprite);
            Assert.Equal(2, shape.stars.Count(s => s.gameObject.activeSelf));
            var perfect = HomeSong(scene, "Perfect");
            Assert.Same(perfect.Coins, perfect.Play.sprite);
            Assert.Equal(0, perfect.stars.Count(s => s.gameObject.activeSelf));
        }

        [Fact]
        public void Job2_AnUnlockedHomeSongLoadsItsTimingAndTilesAndOpensGameplay()
        {
            var scene = Host.Scene();
            // Let Her Go is open to a new player, so one click goes straight to gameplay with no
            // popup.
            Host.Do("click Let Her Go");
            Assert.True(scene.Gameplay.activeSelf);
            Assert.False(scene.HomePanel.activeSelf);
            Assert.Equal("Let Her Go", MenuPanelTransitions.Instance.selectedSong);
            Assert.Equal(6f, MenuPanelTransitions.Instance.fallSpeed);
            Assert.Equal(30f, MenuPanelTransitions.Instance.songDuration);
            // The loaded sequence has 20 entries, and every entry has a note clip. Entries 4 to 9
            // alternate tap tiles with small, medium and long slide tiles.
            var types = MidiPlayerNew.Instance.tileTypeList;
            Assert.Equal(20, types.Count);
            Assert.Equal(new[] { TileType.TapTile, TileType.SlideTileSmall, TileType.TapTile, TileType.SlideTileMedium, TileType.TapTile, TileType.SlideTileLong },
                types.Skip(4).Take(6));
            Assert.Equal(20, MidiPlayerNew.Instance.noteClip.Count(c => c != null));
        }

        [Fact]
        public void Job3_DiamondLockedHomeSongOffersTwentyOnceThenPaysUnlocksSavesAndPlays()
        {
            var scene = Host.Scene();
            // A new player has no diamonds, so the first click on this diamond song offers 20 free
            // ones.
            Host.Do("click Shape of You");
            Assert.True(scene.HomeAlertPopup.activeSelf);
            Assert.Contains("Message: Not enough diamonds, get 20 for free?", Host.Do("show"));
            Host.Do("click Continue");
            Assert.Equal(20, PlayerPrefs.GetInt("Diamonds"));
            Assert.False(scene.HomeAlertPopup.activeSelf);

            // The offer is given once. A second click with Continue, and a third after a restart,
            // leave the balance at 20 and do not open gameplay, so the offer's use outlives a
            // restart.
            Host.Do("click Shape of You");
            Host.Do("click Continue");
            scene = Host.Restart();
            Host.Do("click Shape of You");
            Host.Do("click Continue");
            Assert.Equal(20, PlayerPrefs.GetInt("Diamonds"));
            Assert.False(scene.Gameplay.activeSelf);

            // With 45 diamonds the price is paid, leaving 45 - 30 = 15. Gameplay then opens and
            // the unlocked status is written to the home song file.
            PlayerPrefs.SetInt("Diamonds", 45);
            Host.Do("click Shape of You");
            Assert.Contains("Message: Do you want to continue?", Host.Do("show"));
            Host.Do("click Continue");
            Assert.Equal(15, PlayerPrefs.GetInt("Diamonds"));
            Assert.True(scene.Gameplay.activeSelf);
            Assert.Contains("\"songName\":\"Shape of You\",\"status\":true", File.ReadAllText(HomePanelController.pathName));
        }

        [Fact]
        public void Job4_VideoLockedSongUnlocksAfterTheVideoAndCoinLockedSongPaysCoins()
        {
            var scene = Host.Scene();
            // Faded unlocks on its first click through the rewarded video, and after a restart the
            // next click plays it.
            Host.Do("click Faded");
            var faded = HomeSong(scene, "Faded");
            Assert.True(faded.songStatus);
            Assert.Same(faded.PlayImg, faded.Play.sprite);
            scene = Host.Restart();
            Host.Do("click Faded");
            Assert.True(scene.Gameplay.activeSelf);

            scene = Host.Scene();
            Host.Do("frames 2");
            Host.Do("click Perfect");
            // With no coins the popup only warns and has no Continue Coins button. With 60 coins,
            // Perfect's price of 50 leaves 10.
            Assert.Contains("Message: You Dont Have enough coins", Host.Do("show"));
            Assert.False(GameObject.Find("Continue Coins"));
            Host.Do("click Close");
            PlayerPrefs.SetInt("RewardPref", 60);
            Host.Do("click Perfect");
            Host.Do("click Continue Coins");
            Assert.Equal(10, PlayerPrefs.GetInt("RewardPref"));
            Assert.True(scene.Gameplay.activeSelf);
            Assert.Contains("\"songName\":\"Perfect\",\"status\":true", File.ReadAllText(HomePanelController.pathName));
            // Leaving gameplay and waiting two frames lets the home row redraw with the play
            // sprite.
            Host.Do("click Exit");
            Host.Do("frames 2");
            Assert.Contains("Play, sprite Play", Host.Do("show Home Song Perfect"));
        }

        [Fact]
        public void Job5_FeaturedTitlesOpenGameplayOrRequestARewardedVideo()
        {
            var scene = Host.Scene();
            // The rewarded video is shown before the click. The locked featured title must then
            // leave a video loaded instead of opening gameplay.
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Show();
            Host.Do("click Featured All of Me");
            Assert.True(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
            Assert.False(scene.Gameplay.activeSelf);

            // Fur Elise opens gameplay directly. One second of play must leave at least one tile
            // active and log no error.
            Host.Do("click Featured Fur Elise");
            Assert.True(scene.Gameplay.activeSelf);
            Host.Do("seconds 1");
            Assert.Contains(scene.Tiles.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
            Assert.Empty(StandIns.Engine.Errors);
        }

        [Fact]
        public void Job6_AlbumsWriteSongDataShowCountsAndOpenTheirList()
        {
            var scene = Host.Scene();
            // The album save file exists after the first frame, while the album panel stays hidden
            // until Songs is clicked.
            Assert.True(File.Exists(AlbumSelector.pathName));
            Assert.False(scene.AlbumPanel.activeSelf);
            Host.Do("click Songs");
            Host.Do("frames 2");
            string shown = Host.Do("show");
            Assert.Contains("Song Count: 3 Songs", shown);
            Assert.Contains("Song Count: 2 Songs", shown);

            // Renaming a song inside the file and restarting makes the third album's first song
            // Butter, so album data is read back from the file.
            File.WriteAllText(AlbumSelector.pathName, File.ReadAllText(AlbumSelector.pathName).Replace("\"Dynamite\"", "\"Butter\""));
            scene = Host.Restart();
            Host.Do("click Songs");
            Host.Do("frames 2");
            Assert.Equal("Butter", AlbumSelector.Instance.allAlbums.allAlbums[2].allSongs[0].name);
            // Opening an album hides the album panel, the top shade and the panel holding the Home
            // button.
            Host.Do("click Christmas Album");
            Assert.True(scene.SongListPanel.activeSelf);
            Assert.False(scene.AlbumPanel.activeSelf);
            Assert.False(MenuPanelTransitions.Instance.TopShade.activeSelf);
            Assert.False(MenuPanelTransitions.Instance.Home.transform.parent.gameObject.activeSelf);
        }

        [Fact]
        public void Job7_SongListRowsShowCutNamesPricesAndStarsAndBackRemovesThem()
        {
            var scene = Host.Scene();
            Host.Do("click Songs");
            Host.Do("frames 2");
            // Two stars are saved before the album is opened, so the Jingle Bells row must show
            // them.
            AlbumSong("Jingle Bells").starCount = 2;
            AlbumSelector.Instance.SaveSongData();
            Host.Do("click Christmas Album");
            Host.Do("seconds 1");
            string shown = Host.Do("show");
            // Long names and authors are shown cut and ending in "...", while Row still matches on
            // the full name.
            Assert.Contains("Song Name: We Wish You ...", shown);
            Assert.Contains("Author: James Lord...", shown);
            // Jingle Bells is unlocked with two stars. Silent Night is locked behind 25 diamonds,
            // and We Wish You a Merry Christmas behind 30 coins.
            var jingle = Row(scene, "Jingle Bells").GetComponent<SongItem>();
            Assert.True(jingle.PlayImage.gameObject.activeSelf);
            Assert.Equal(2, jingle.stars.Count(s => s.activeSelf));
            var silent = Row(scene, "Silent Night").GetComponent<SongItem>();
            Assert.True(silent.DiamondImage.gameObject.activeSelf);
            Assert.Equal("25", silent.unlockAmt.text);
            var christmas = Row(scene, "We Wish You a Merry Christmas").GetComponent<SongItem>();
            Assert.True(christmas.CoinImage.gameObject.activeSelf);
            Assert.Equal("30", christmas.unlockAmt.text);

            // Back returns to the album panel. One frame later only the list's first child
            // remains, so rows from this visit are removed.
            Host.Do("click Back");
            Host.Do("frames 1");
            Assert.True(scene.AlbumPanel.activeSelf);
            Assert.Equal(1, scene.SongListPanel.transform.GetChild(1).childCount);
        }

        [Fact]
        public void Job8_SongRowsPlayOrUnlockAndRewardTwiceAtMost()
        {
            var scene = Host.Scene();
            Host.Do("click Songs");
            Host.Do("frames 2");
            Host.Do("click Christmas Album");
            // Jingle Bells is unlocked but still needs hearts. With none the click does not open
            // gameplay; with 3 it opens a round of 6 seconds.
            Host.Do("click Jingle Bells");
            Assert.False(scene.Gameplay.activeSelf);

            PlayerPrefs.SetInt("Heart", 3);
            Host.Do("click Jingle Bells");
            Assert.True(scene.Gameplay.activeSelf);
            Assert.Equal(6f, MenuPanelTransitions.Instance.songDuration);
            Host.Do("click Exit");

            Host.Do("click Songs");
            Host.Do("click Christmas Album");
            // Each pass opens the popup for the locked Silent Night and accepts it. After three
            // passes the balance is 20 diamonds and the album file holds the song. rewardTimes
            // stops at 2 and isRewardable is off.
            for (int watch = 1; watch <= 3; watch++)
            {
                Host.Do("click Silent Night");
                Assert.True(scene.SongAlertPopup.activeSelf);
                Host.Do("click Continue");
                Assert.False(scene.SongAlertPopup.activeSelf);
            }
            Assert.Equal(20, PlayerPrefs.GetInt("Diamonds"));
            Assert.Contains("\"name\":\"Silent Night\"", File.ReadAllText(AlbumSelector.pathName));
            Assert.Equal(2, AlbumSong("Silent Night").rewardTimes);
            Assert.False(AlbumSong("Silent Night").isRewardable);

            // The click uses the row's cut label. With no coins the popup only warns, and Exit
            // closes it.
            Host.Do("click We Wish You ...");
            Assert.Contains("Message: Not enough coins\n", Host.Do("show"));
            Host.Do("click Exit");
            Assert.False(scene.SongAlertPopup.activeSelf);
            // With 30 diamonds, Silent Night's 25 diamond price leaves 5. The 30 coins are
            // untouched and the coin song stays locked, so only the clicked row is charged and
            // unlocked.
            PlayerPrefs.SetInt("RewardPref", 30);
            PlayerPrefs.SetInt("Diamonds", 30);
            Host.Do("click Silent Night");
            Assert.Contains("Message: Do you want to continue?", Host.Do("show"));
            Host.Do("click Continue");
            Assert.Equal(5, PlayerPrefs.GetInt("Diamonds"));
            Assert.True(AlbumSong("Silent Night").status);
            Assert.False(AlbumSong("We Wish You a Merry Christmas").status);
            Assert.Equal(30, PlayerPrefs.GetInt("RewardPref"));
            Assert.True(scene.Gameplay.activeSelf);
            Assert.False(scene.SongListPanel.activeSelf);

            Host.Do("click Exit");
            // Opening another album must not show the Christmas rows from the earlier visit.
            Host.Do("click Songs");
            Host.Do("click Anime Album");
            Host.Do("frames 1");
            Assert.DoesNotContain("Song Name: Jingle Bells", Host.Do("show"));
        }

        [Fact]
        public void Job9_ANewPlayersSongsAreLockedButEachAlbumsFirstAndEveryClassicSong()
        {
            Host.Scene();
            // Reads the save file itself rather than memory, to check what a new player's first
            // start wrote.
            var albums = JsonUtility.FromJson<AllAlbums>(File.ReadAllText(AlbumSelector.pathName)).allAlbums;
            foreach (var album in albums)
                for (int i = 0; i < album.allSongs.Count; i++)
                    Assert.Equal(i == 0 && album.name != "Classic Album", album.allSongs[i].status);

            // An unlock saved through SaveSongData survives a restart, while the other songs keep
            // their saved state.
            AlbumSong("Canon in D").status = true;
            AlbumSelector.Instance.SaveSongData();
            Host.Restart();
            Assert.True(AlbumSong("Canon in D").status);
            Assert.False(AlbumSong("Blue Bird").status);
        }
    }
}
