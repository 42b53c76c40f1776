/*
 * Builds a Unity UI scene entirely in code. It creates the panels, popups, buttons and their click
 * listeners, the tile prefabs and the service objects, then fills each component's fields with the
 * references and catalogue values it reads. Build makes an inactive Canvas root and adds the
 * album, menu, home, gameplay, song list, theme, settings, rate-us and no-heart sections in that
 * order. It then calls BuildGameplay, which makes the four tile prefabs through TilePrefab and the
 * results popup, and BuildServices, and it activates the Canvas last. The helpers Obj, Btn, Label,
 * Img and Particles create parented objects. Set assigns fields by name through reflection and
 * skips names the target type lacks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The scene Unity would load: every object the game's jobs reach, with the fields and the
    /// button listeners that the inspector would hold, and the inspector data (the catalogues,
    /// prices, speeds and durations). Built inactive, then activated, so Awake and OnEnable see
    /// wired fields.
    /// </summary>
    public class GameScene
    {
        /// <summary>
        /// Handles that Build fills so a caller can reach the main panels, popups and service
        /// objects. On a GameScene made without Build they stay null.
        /// </summary>
        public GameObject Canvas, MenuPanel, HomePanel, AlbumPanel, SongListPanel, ThemesPanel, SettingsPanel;
        public GameObject Gameplay, GameOverPopup, HighScorePopup, NoHeartPopup, RateUsPopup, HomeAlertPopup, HomeCoinsPopup, SongAlertPopup;
        public GameObject Preloader, Tiles, Clock, Sprinkler, MoonCamera, TileChangerObject;
        /// <summary>
        /// Filled in BuildGameplay and keyed by TileType.ToString(), for example "TapTile".
        /// BuildGameplay also reads the four entries back by those keys to hand them to the pooler.
        /// </summary>
        public Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// The index of each name is what its theme button passes to OnButtonClicked. The buttons
        /// sit in rows of four, so index 5 ("Heart") lands at x = -3 + 1 * 2 = -1 and y = 5 - 1 * 3
        /// = 2.
        /// </summary>
        static readonly string[] Themes = { "Glitter", "Butterfly", "Rainbow", "Hello Kitty", "Ladybug", "Heart", "Unicorn", "Default" };

        // ---- the catalogues, as the inspector holds them ----

        /// <summary>Every song is unlocked here; AlbumSelector.DataStore locks a new player's.</summary>
        static SongInfo AlbumSong(string name, string author, string currency, int price, bool rewardable, float duration = 30f) =>
            new SongInfo
            {
                name = name, authorName = author, status = true, sprite = currency, itemText = price, isRewardable = rewardable,
                midminDuration = 350, midDuration = 600, midmaxDuration = 850, speed = 6f, endlessSpeed = 8f, songDuration = duration,
            };

        /// <summary>
        /// Six albums, each song made by AlbumSong with the shared timing and speed values. Only
        /// the first Christmas song overrides the 30-second default, with 6. The album names repeat
        /// the albumNames array in Build, which sets each SongsDisplay.albumName, so the two lists
        /// must stay in step.
        /// </summary>
        static AllAlbums AlbumCatalogue() => new AllAlbums
        {
            allAlbums = new List<Album>
            {
                new Album { name = "Christmas Album", allSongs = new List<SongInfo> {
                    AlbumSong("Jingle Bells", "James Lord Pierpont", "Diamond", 0, false, 6f),
                    AlbumSong("Silent Night", "Franz Xaver Gruber", "Diamond", 25, true),
                    AlbumSong("We Wish You a Merry Christmas", "Traditional", "Coin", 30, false) } },
                new Album { name = "Anime Album", allSongs = new List<SongInfo> {
                    AlbumSong("Unravel", "TK from Ling Tosite Sigure", "Diamond", 0, false),
                    AlbumSong("Blue Bird", "Ikimono-gakari", "Diamond", 40, true) } },
                new Album { name = "Kpop Album", allSongs = new List<SongInfo> {
                    AlbumSong("Dynamite", "BTS", "Diamond", 0, false),
                    AlbumSong("Kill This Love", "Blackpink", "Coin", 60, false) } },
                new Album { name = "Pop Album", allSongs = new List<SongInfo> {
                    AlbumSong("Someone Like You", "Adele", "Diamond", 0, false),
                    AlbumSong("Shake It Off", "Taylor Swift", "Diamond", 30, true) } },
                new Album { name = "Classic Album", allSongs = new List<SongInfo> {
                    AlbumSong("Moonlight Sonata", "Ludwig van Beethoven", "Diamond", 10, true),
                    AlbumSong("Canon in D", "Johann Pachelbel", "Coin", 20, false) } },
                new Album { name = "Film Album", allSongs = new List<SongInfo> {
                    AlbumSong("My Heart Will Go On", "Celine Dion", "Diamond", 0, false),
                    AlbumSong("City of Stars", "Ryan Gosling", "Diamond", 50, false) } },
            }
        };

        /// <summary>Name, unlock method (0 open, 1 diamonds, 2 video, 3 coins), price, rewardable,
        /// and the MidiPlayerNew loader its button also calls, if any.</summary>
        static readonly (string name, int isLocked, int price, bool rewardable, string loader)[] HomeSongs =
        {
            ("Let Her Go", 0, 0, false, null),
            ("Shape of You", 1, 30, true, "OnSongClickShapeOfYou"),
            ("Faded", 2, 0, false, "OnSongClickFadedKitrozon"),
            ("Perfect", 3, 50, false, "OnSongClickPerfectKitrozon"),
            ("Fake Love", 0, 0, false, "OnSongClickFakeLove"),
            ("How Long", 1, 100, false, "OnSongClickHowLong"),
            ("All of Me", 0, 0, false, "OnSongClickAllofMe"),
        };

        /// <summary>
        /// Four titles, laid out as buttons along y = 7 at x = -3, -1, 1 and 3.
        /// </summary>
        static readonly string[] FeaturedTitles = { "Let Her Go", "Fur Elise", "All of Me", "Fake Love" };

        // ---- building blocks ----

        static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool active = true)
        {
            // The new object starts at the scene root; the object is parented before its position
            // is set, so the position is local to the parent.
            var g = new GameObject(name);
            // Passing false keeps the local transform instead of preserving the world position. A
            // null parent leaves the object at the scene root, which is where the Canvas and the
            // tile prefab roots live.
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, 0);
            // Activation is applied last. A child created active under the still-inactive Canvas
            // is inactive in the hierarchy, so its components do not wake until the Canvas is
            // switched on.
            g.SetActive(active);
            return g;
        }

        static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

        static Text Label(string name, Transform parent, string text, float y = 0, bool active = true)
        {
            // The Text is added to a fresh child object, so every label is its own GameObject
            // placed at the given y.
            var t = Add<Text>(Obj(name, parent, 0, y, active));
            t.text = text;
            return t;
        }

        /// <summary>
        /// Adding an Image, like any Graphic, brings a RectTransform with it, which later code
        /// relies on when it reads sizeDelta.
        /// </summary>
        static Image Img(string name, Transform parent, float x = 0, float y = 0, bool active = true) => Add<Image>(Obj(name, parent, x, y, active));

        static Button Btn(string name, Transform parent, string label, float x, float y, params UnityAction[] listeners)
        {
            // The button object is always active; only the parent decides whether it shows.
            var g = Obj(name, parent, x, y);
            // The Image goes on before the Button, so the button has a graphic on the same object.
            Add<Image>(g);
            var b = Add<Button>(g);
            // The label child is named "Text", and callers fetch it with
            // GetComponentInChildren<Text>(). A button made with a null label has no such child,
            // although Text labels added below it later are still found.
            if (label != null) Label("Text", g.transform, label);
            // Listeners are added in argument order and run in that order on click. For example,
            // the Home bar button closes the other panels before the menu's own handler runs.
            foreach (var l in listeners) b.onClick.AddListener(l);
            return b;
        }

        /// <summary>
        /// The closure keeps g and reads it at click time, so one helper serves any panel's open or
        /// close button.
        /// </summary>
        static UnityAction Show(GameObject g, bool value) => () => g.SetActive(value);

        /// <summary>Sets fields by name, as the inspector does; a name the type lacks is skipped, so
        /// one table serves the three hold tiles.</summary>
        static void Set(object target, params object[] namesAndValues)
        {
            // The array is read as name/value pairs. An odd length makes the read of i + 1 throw
            // IndexOutOfRangeException. The lookup includes non-public instance fields, but not
            // private fields declared on a base class. If a found field cannot hold the given
            // value, SetValue throws.
            for (int i = 0; i < namesAndValues.Length; i += 2)
                target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.SetValue(target, namesAndValues[i + 1]);
        }

        /// <summary>
        /// A named sprite with no texture, so each icon slot on a home song row holds a distinct
        /// object that the sprite choice below can pick between.
        /// </summary>
        static Sprite Art(string name) => new Sprite { name = name };

        static ParticleSystem Particles(string name, Transform parent)
        {
            // Created inactive, so the effect does not show until other code activates its object.
            var g = Obj(name, parent, 0, 0, false);
            Add<ParticleSystemRenderer>(g);
            return Add<ParticleSystem>(g);
        }

        // ---- the scene ----

        public static GameScene Build()
        {
            // The Canvas starts inactive at the scene root. Every section below is parented to
            // root, so nothing wakes until the final SetActive(true).
            var s = new GameScene();
            s.Canvas = Obj("Canvas", null, 0, 0, false);
            Transform root = s.Canvas.transform;

            // The album panel is up at launch, so its selector loads SongData.dat before anything
            // saves it; the menu's Start then shows the home panel in its place.
            s.AlbumPanel = Obj("Album Panel", root);
            // The selector's catalogue, album buttons and song list panel are assigned further
            // down. They only need to be in place before the Canvas is activated.
            var albums = Add<AlbumSelector>(s.AlbumPanel);

            // Menu: top counters, level, bar.
            s.MenuPanel = Obj("Menu Panel", root);
            // The menu component receives its counters, slider, panels, default song and bar
            // button as the sections below are built.
            var menu = Add<MenuPanelTransitions>(s.MenuPanel);
            menu.TopShade = Img("Top Shade", s.MenuPanel.transform).gameObject;
            // Counters sit at y = 9. Each count label is nested one level deeper than its
            // container, which the results popup later uses to find the container again.
            var counters = Obj("Top Button Container", s.MenuPanel.transform, 0, 9);
            // No label is passed, so the heart count Text added next is this button's only Text
            // child.
            var heartButton = Btn("Hearts", counters.transform, null, -3, 0);
            menu.Heart = Label("Heart Count", heartButton.transform, "0");
            // Coin and diamond counts are labels inside plain images, not buttons, so only the
            // heart counter is clickable.
            menu.Coins = Label("Coin Count", Img("Coins", counters.transform, 0, 0).transform, "0");
            menu.Diamond = Label("Diamond Count", Img("Diamonds", counters.transform, 3, 0).transform, "0");
            menu.LevelSlider = Obj("Level Slider", s.MenuPanel.transform, 0, 8);
            // The Slider sits on the LevelSlider object itself. The same Slider is handed to the
            // game manager in BuildGameplay.
            var levelSlider = Add<Slider>(menu.LevelSlider);
            var bar = Obj("Bottom Bar", s.MenuPanel.transform, 0, -9);

            // Home panel: the home songs, the featured titles and the unlock popups.
            s.HomePanel = Obj("Home Panel", root);
            menu.HomePanel = s.HomePanel;
            var homeController = Add<HomePanelController>(s.HomePanel);
            // Starts empty and gets one HomeSongInfo per HomeSongs entry in the loop below.
            homeController.allHomeSongs = new AllHomeSongs { homeSongsInfo = new List<HomeSongInfo>() };

            // Both unlock popups start hidden under the home panel. Their Exit and Close buttons
            // only hide them again, and their Continue buttons get no listener here.
            s.HomeAlertPopup = Obj("Home Alert Popup", s.HomePanel.transform, 0, 0, false);
            var homeContinue = Btn("Continue", s.HomeAlertPopup.transform, "Continue", 0, -1);
            var homeContinueImg = Img("Currency", s.HomeAlertPopup.transform, 0, 1);
            var homeMessage = Label("Message", s.HomeAlertPopup.transform, "", 2);
            Btn("Exit", s.HomeAlertPopup.transform, "Exit", 2, 3, Show(s.HomeAlertPopup, false));
            s.HomeCoinsPopup = Obj("Home Coins Popup", s.HomePanel.transform, 0, 0, false);
            // An empty label still creates the "Text" child that continueTextforCoins is read from
            // below.
            var coinsContinue = Btn("Continue Coins", s.HomeCoinsPopup.transform, "", 0, -1);
            var coinsMessage = Label("Message", s.HomeCoinsPopup.transform, "", 2);
            Btn("Close", s.HomeCoinsPopup.transform, "Close", 2, 3, Show(s.HomeCoinsPopup, false));

            // Gameplay first (the home songs point at it), filled in further down.
            s.Gameplay = Obj("Gameplay", root, 0, 0, false);
            // Gameplay is inactive, so these three components do not wake when the Canvas does;
            // they wait until Gameplay itself is activated.
            var gameManager = Add<GameManagerDemo>(s.Gameplay);
            var pooler = Add<ObjectPooler>(s.Gameplay);
            var spawner = Add<CubeSpawnner>(s.Gameplay);
            // The Midi Player sits under root and is active, unlike Gameplay, so it wakes with the
            // Canvas.
            var midiPlayer = Add<MidiPlayerNew>(Obj("Midi Player", root));
            // One shared no-heart popup, referenced by the home songs, the song list and the theme
            // play button.
            s.NoHeartPopup = Obj("No Heart Popup", root, 0, 0, false);

            for (int i = 0; i < HomeSongs.Length; i++)
            {
                var (name, isLocked, price, rewardable, loader) = HomeSongs[i];
                // status is true only for isLocked 0. For example, "Faded" (isLocked 2) starts
                // with status false, while "Fake Love" (0) starts with it true.
                homeController.allHomeSongs.homeSongsInfo.Add(new HomeSongInfo
                {
                    songName = name, status = isLocked == 0, isLocked = isLocked, isRewardable = rewardable,
                    midminDuration = 350, midDuration = 600, midmaxDuration = 850, speed = 6f, endlessSpeed = 8f, songDuration = 30f,
                });
                // Rows step down by 1.5 from y = 5, so the seventh row (i = 6) sits at y = -4.
                var row = Btn("Home Song " + name, s.HomePanel.transform, null, 0, 5 - i * 1.5f);
                var song = Add<HomeSongsController>(row.gameObject);
                string songName = name;
                // Added before the loader listener, so the row's own OnSongClick runs first on
                // each click.
                row.onClick.AddListener(() => song.OnSongClick(songName));
                if (loader != null)
                    row.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), midiPlayer, loader));
                song.Base = Img("Base", row.transform);
                song.Play = Img("Play", row.transform);
                song.reqAmt = Label("Price", row.transform, price.ToString());
                Label("Title", row.transform, name);
                // Three hidden star images at x = 1, 2 and 3 inside the row.
                for (int j = 1; j <= 3; j++) song.stars.Add(Img("Star " + j, row.transform, j, 0, false));
                song.PlayImg = Art("Play"); song.DiamondImg = Art("Diamond"); song.PlayBase = Art("Play Base");
                song.DiamodBase = Art("Diamond Base"); song.RewardImg = Art("Reward"); song.Coins = Art("Coin");
                // The icon follows the unlock method: 2 gives the reward sprite, 3 the coin, 1 the
                // diamond, and anything else the play sprite. "Perfect" (3) therefore starts with
                // the coin sprite.
                song.Play.sprite = isLocked == 2 ? song.RewardImg : isLocked == 3 ? song.Coins : isLocked == 1 ? song.DiamondImg : song.PlayImg;
                song.AlertPopup = s.HomeAlertPopup; song.AlertPopupForCoins = s.HomeCoinsPopup;
                song.Gameplay = s.Gameplay; song.HomePanel = s.HomePanel; song.NoHeartPopup = s.NoHeartPopup;
                song.ContinueButton = homeContinue; song.continueImg = homeContinueImg;
                // Every row shares the same popup widgets. The continue text is the "Text" child
                // the Continue button got from its label.
                song.continueText = homeContinue.GetComponentInChildren<Text>(); song.continueBGText = homeMessage;
                song.BackgroundTextForCoins = coinsMessage; song.continueTextforCoins = coinsContinue.GetComponentInChildren<Text>();
                song.ContinueBtnForCoins = coinsContinue.gameObject;
                song.instanceIfNotYetCreated = gameManager;
                homeController.allHomeSongsS.Add(row.gameObject);
            }
            // The menu's default song and its catalogue timing, which the first two featured titles
            // load until another song is chosen.
            var defaultSong = homeController.allHomeSongs.homeSongsInfo[0];
            // Values are copied, so later changes to homeSongsInfo[0] do not reach the menu's
            // fields.
            menu.selectedSong = defaultSong.songName; menu.midMinDuration = defaultSong.midminDuration; menu.midDuration = defaultSong.midDuration;
            menu.midMaxDuration = defaultSong.midmaxDuration; menu.fallSpeed = defaultSong.speed; menu.endlessFallSpeed = defaultSong.endlessSpeed;
            menu.songDuration = defaultSong.songDuration;
            for (int i = 0; i < FeaturedTitles.Length; i++)
            {
                // Each title is the button's own label, at x = -3 + i * 2 along y = 7.
                var title = Btn("Featured " + FeaturedTitles[i], s.HomePanel.transform, FeaturedTitles[i], -3 + i * 2, 7);
                // This listener is added before the click controller's, so for the first two
                // titles the player's OnSongClick runs first.
                if (i < 2) title.onClick.AddListener(midiPlayer.OnSongClick);
                var click = Add<HomeSongsClickController>(title.gameObject);
                // The controller is handed the button's label Text, which carries the title.
                click.songName = title.GetComponentInChildren<Text>();
                click.Gameplay = s.Gameplay;
                title.onClick.AddListener(click.OnSongClick);
            }

            // Albums and the song list.
            menu.AlbumPanel = s.AlbumPanel;
            albums.allAlbums = AlbumCatalogue();
            // The order must match both AlbumCatalogue and the six named assignments below. For
            // example, albumButtons[2] is the "Kpop Album" button at y = 6 - 2 * 2 = 2.
            string[] albumNames = { "Christmas Album", "Anime Album", "Kpop Album", "Pop Album", "Classic Album", "Film Album" };
            var albumButtons = new List<Button>();
            for (int i = 0; i < albumNames.Length; i++)
            {
                var b = Btn(albumNames[i], s.AlbumPanel.transform, albumNames[i], 0, 6 - i * 2);
                var display = Add<SongsDisplay>(b.gameObject);
                display.albumName = albumNames[i];
                // An empty label that SongsDisplay is given as its song count text, just under the
                // album name.
                display.SongCountText = Label("Song Count", b.transform, "", -0.5f);
                albumButtons.Add(b);
            }
            albums.ChristmasAlbum = albumButtons[0]; albums.AnimeAlbum = albumButtons[1]; albums.KPopAlbum = albumButtons[2];
            albums.PopAlbum = albumButtons[3]; albums.ClassicAlbum = albumButtons[4]; albums.FilmAlbum = albumButtons[5];

            // Hidden at start; the album selector and the results popup both hold it.
            s.SongListPanel = Obj("Song List Panel", root, 0, 0, false);
            albums.SongListPanel = s.SongListPanel;
            var songList = Add<SongsListController>(s.SongListPanel);
            songList.AlbumPanel = s.AlbumPanel;
            // Both lengths are plain numbers stored on the controller. 12 matches the
            // SongNamelength set on the row template below.
            songList.songNameLength = 12;
            songList.authornameLength = 10;
            Btn("Back", s.SongListPanel.transform, "Back", -4, 9, songList.OnBackClick);
            songList.SongsButtonParent = Obj("Songs Content", s.SongListPanel.transform);
            // Parented to the list panel's parent (the Canvas), so the popup is a sibling of the
            // song list rather than a child hidden along with it.
            s.SongAlertPopup = Obj("Song Alert Popup", s.SongListPanel.transform.parent, 0, 0, false);
            var songContinue = Btn("Continue", s.SongAlertPopup.transform, "Continue", 0, -1);
            var songContinueImg = Img("Currency", s.SongAlertPopup.transform, 0, 1);
            var songMessage = Label("Message", s.SongAlertPopup.transform, "", 2);

            // The row template is created inactive inside Songs Content and stored as
            // SongSelectionButton. Everything wired on it below is held by this one object.
            var template = Obj("Song Row", songList.SongsButtonParent.transform, 0, 0, false);
            songList.SongSelectionButton = template;
            Add<Image>(template);
            var rowButton = Add<Button>(template);
            var item = Add<SongItem>(template);
            var click2 = Add<SongClickFunctionality>(template);
            // Clicking the row runs OnSongsClick on the SongClickFunctionality of the same object.
            rowButton.onClick.AddListener(click2.OnSongsClick);
            item.PlayImage = Img("Play", template.transform);
            item.PlayImage1 = Img("Locked", template.transform, 0, 0, false);
            Img("Row Base", template.transform);
            var shownName = Label("Song Name", template.transform, "");
            Add<SongNamelength>(shownName.gameObject).length = 12;
            Label("Author", template.transform, "", -0.5f);
            // A hidden label, assigned to both songNameText and ActualsongNameText, so both fields
            // point at one Text.
            var fullName = Label("Full Name", template.transform, "", 0, false);
            item.DiamondImage = Img("Diamond", template.transform, 3, 0, false);
            item.CoinImage = Img("Coin", template.transform, 3, 0, false);
            item.unlockAmt = Label("Price", template.transform, "", 0, false);
            // Three hidden star objects at x = 1, 2 and 3, just below the row's centre line.
            for (int j = 1; j <= 3; j++) item.stars.Add(Img("Star " + j, template.transform, j, -0.5f, false).gameObject);
            item.continueText = songContinue.GetComponentInChildren<Text>();
            item.AlertPopup = s.SongAlertPopup;
            // One popup serves both alert fields, so diamond and coin unlocks open the same
            // widgets.
            click2.AlertPopup = s.SongAlertPopup; click2.AlertPopupForCoins = s.SongAlertPopup; click2.SongListPanel = s.SongListPanel;
            click2.songYellowBase = item.PlayImage.gameObject; click2.songWhiteBase = item.PlayImage1.gameObject;
            click2.songDiamond = item.DiamondImage; click2.songCoin = item.CoinImage; click2.songText = item.unlockAmt;
            click2.Gameplay = s.Gameplay; click2.songNameText = fullName; click2.ActualsongNameText = fullName;
            click2.continueImg = songContinueImg; click2.continueText = item.continueText; click2.continueBGText = songMessage;
            click2.ContinueButton = songContinue; click2.NoHeartPopup = s.NoHeartPopup;
            // These are the same Text objects as the menu's top counters, so the song list writes
            // to the counts shown at the top.
            click2.diamondText = menu.Diamond; click2.coinText = menu.Coins;
            // Added only after click2 exists, because the Exit listener is one of its methods.
            Btn("Exit", s.SongAlertPopup.transform, "Exit", 2, 3, click2.OnExitClick);

            // Themes: the controller stays active; its panel opens from the bar.
            s.ThemesPanel = Obj("Themes Panel", root, 0, 0, false);
            // The controller lives on its own active object under root, while ThemesPanel starts
            // hidden.
            var themes = Add<ThemeUITransitions>(Obj("Theme Controller", root));
            themes.TopShade = Img("Themes Top Shade", s.ThemesPanel.transform, 0, 9, false).gameObject;
            themes.ThemeFrontBG = Img("Theme Front BG", s.ThemesPanel.transform, 0, 0, false);
            themes.ThemeBackBG = Img("Theme Back BG", s.ThemesPanel.transform, 0, 0, false);
            for (int i = 0; i < Themes.Length; i++)
            {
                // A for-loop variable is shared across iterations. Without this copy every
                // button's lambda would read the final value, 8, and call OnButtonClicked(8).
                int index = i;
                // Four per row, 2 apart and 3 rows apart: i = 7 gives x = -3 + 3 * 2 = 3 and y = 5
                // - 1 * 3 = 2.
                var b = Btn(Themes[i] + " Theme", s.ThemesPanel.transform, null, -3 + (i % 4) * 2, 5 - (i / 4) * 3, () => themes.OnButtonClicked(index));
                themes.ThemeButtons.Add(b);
                // Each green background is a hidden child of its own theme button. ThemeGreenBGs,
                // ThemeButtons and ThemesPreview share the same index.
                themes.ThemeGreenBGs.Add(Img("Green BG", b.transform, 0, 0, false));
                themes.ThemesPreview.Add(Img(Themes[i] + " Theme Preview", s.ThemesPanel.transform, 0, 0, false));
            }
            themes.ThemePreviewHeading = Label("Preview Heading", s.ThemesPanel.transform, "", 8);
            themes.PlayShade = Img("Play Shade", s.ThemesPanel.transform, 0, -6, false);
            themes.Preview = Btn("Preview", s.ThemesPanel.transform, "Preview", 0, -4, themes.OnPreviewClick);
            var previewToPlay = Add<ThemesPreviewtoPlay>(s.ThemesPanel);
            previewToPlay.GameplayPanel = s.Gameplay;
            previewToPlay.NoHeartPopup = s.NoHeartPopup;
            // Play calls the preview-to-play component, not the theme controller. Both Play and
            // Back are hidden right after creation.
            themes.Play = Btn("Play", s.ThemesPanel.transform, "Play", 0, -6, previewToPlay.OnPlayClick);
            themes.Play.gameObject.SetActive(false);
            themes.Back = Btn("Back", s.ThemesPanel.transform, "Back", -4, 9, themes.OnBackClick);
            themes.Back.gameObject.SetActive(false);
            // Stored on the controller as a plain value; nothing here reads it.
            themes.waitTime = 0.5f;

            // Settings, the rate-us popup and the volume.
            s.SettingsPanel = Obj("Settings Panel", root, 0, 0, false);
            var settings = Add<SettingsUITransitions>(s.SettingsPanel);
            settings.RemoveAds = Obj("Remove Ads Panel", s.SettingsPanel.transform);
            settings.RestorePurchase = Obj("Restore Purchase Panel", s.SettingsPanel.transform);
            settings.TransparentBG = Img("Transparent BG", s.SettingsPanel.transform).gameObject;
            // The RectTransform exists because Image requires one, so GetComponent does not return
            // null here.
            settings.TransparentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 400);
            // How To Play starts hidden; its Close button calls CloseHowToplay.
            settings.HowtoPlay = Obj("How To Play Panel", s.SettingsPanel.transform, 0, 0, false);
            Btn("Close", settings.HowtoPlay.transform, "Close", 0, -3, settings.CloseHowToplay);
            Btn("Rate Us", s.SettingsPanel.transform, "Rate Us", 0, 4, settings.OnRateUsClick);
            Btn("Remove Ads", s.SettingsPanel.transform, "Remove Ads", 0, 2, settings.PurchaseRemoveAds);
            Btn("Invite", s.SettingsPanel.transform, "Invite", 0, 0, settings.OnFBInviteClick);
            Btn("How To Play", s.SettingsPanel.transform, "How To Play", 0, -2, settings.OpenHowToPlay);
            var volumeObject = Obj("Volume", s.SettingsPanel.transform, 0, -4);
            var volume = Add<GameSoundVolumeController>(volumeObject);
            volume.volumeController = Add<Slider>(volumeObject);
            // Set before the listener is attached, so this initial value does not call
            // VolumeController. With the slider's default 0 to 1 range, 1 is the top.
            volume.volumeController.value = 1f;
            // The new value v is ignored; VolumeController is called with no arguments.
            volume.volumeController.onValueChanged.AddListener(v => volume.VolumeController());

            // Hidden at start and stored on the settings component as RateUsPopUp.
            s.RateUsPopup = Obj("Rate Us Popup", root, 0, 0, false);
            settings.RateUsPopUp = s.RateUsPopup;
            var rateUs = Add<RateUsPopupController>(s.RateUsPopup);
            for (int i = 0; i < 5; i++)
            {
                // Same capture rule as the theme buttons: star holds 0 to 4, one per button, laid
                // out at x = -4, -2, 0, 2 and 4.
                int star = i;
                rateUs.rateUsStars.Add(Btn("Rate Star " + (i + 1), s.RateUsPopup.transform, null, -4 + i * 2, 0, () => rateUs.OnStarClick(star)));
            }
            // Both popup answers call the settings component, not the popup's own controller.
            Btn("Later", s.RateUsPopup.transform, "Later", -2, -3, settings.OnRateUsLaterClick);
            Btn("Rate Now", s.RateUsPopup.transform, "Rate Now", 2, -3, settings.OnRateUsNowClick);

            // The bar: Home and Songs through the menu, Themes and Settings show their panels.
            UnityAction closeOthers = () => { s.ThemesPanel.SetActive(false); s.SettingsPanel.SetActive(false); };
            menu.Home = Btn("Home", bar.transform, "Home", -3, 0, closeOthers, menu.OnHomeClick).gameObject;
            Btn("Songs", bar.transform, "Songs", -1, 0, closeOthers, menu.OnSongsClick);
            // Hides the three other panels before showing Themes. Each Show targets a different
            // object, so the order only matters for readability.
            Btn("Themes", bar.transform, "Themes", 1, 0, Show(s.SettingsPanel, false), Show(s.HomePanel, false), Show(s.AlbumPanel, false), Show(s.ThemesPanel, true));
            Btn("Settings", bar.transform, "Settings", 3, 0, Show(s.ThemesPanel, false), Show(s.HomePanel, false), Show(s.AlbumPanel, false), Show(s.SettingsPanel, true));

            // No-heart popup, opened from the heart counter.
            var noHeart = Add<NoHeartPopupController>(s.NoHeartPopup);
            // Starts empty; the controller is given this label as HeartCount.
            noHeart.HeartCount = Label("Hearts Left", s.NoHeartPopup.transform, "");
            Btn("Close", s.NoHeartPopup.transform, "Close", 0, -3, noHeart.OnCloseClick);
            // The heart counter button only opens the popup; the popup's Close goes through its
            // controller.
            heartButton.onClick.AddListener(Show(s.NoHeartPopup, true));

            // Both builders run while the Canvas is still inactive, so their components also wait
            // for the final activation.
            BuildGameplay(s, menu, themes, gameManager, pooler, spawner, midiPlayer, albums, click2, songList, levelSlider);
            BuildServices(s, root);

            // Activating the root last wakes every component under it that is active in the
            // hierarchy. Gameplay, the popups and the tile prefabs (kept outside the Canvas) stay
            // asleep until activated themselves.
            s.Canvas.SetActive(true);
            return s;
        }

        /// <summary>
        /// Fills the Gameplay object with the tap columns, markers, hit line, score, rewards, audio
        /// and tile prefabs and pools, and builds the high score and results popups beside it. It
        /// wires the game manager, pooler and spawner made in Build, and reads the menu slider and
        /// the theme widgets made there.
        /// </summary>
        static void BuildGameplay(GameScene s, MenuPanelTransitions menu, ThemeUITransitions themes, GameManagerDemo gm, ObjectPooler pooler,
            CubeSpawnner spawner, MidiPlayerNew midiPlayer, AlbumSelector albums, SongClickFunctionality songClick, SongsListController songList, Slider levelSlider)
        {
            Transform g = s.Gameplay.transform;
            var background = Img("Background", g);
            var backgroundTheme = Add<ThemeSelectorGameplay>(background.gameObject);
            // Column x positions. Index i matches column button i + 1, spawn marker i and end
            // marker i.
            float[] columns = { -3, -1, 1, 3 };
            var spawnMarkers = new GameObject[4];
            var endMarkers = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // Each column is a label-less button whose Image goes into bgGrid, so the four
                // listeners below reach their buttons through bgGrid[0..3].
                var column = Btn("GameOverCol" + (i + 1), g, null, columns[i], 0);
                gm.bgGrid.Add(column.GetComponent<Image>());
                // Spawn markers sit at y = 20 and end markers at y = -20 in the same column.
                spawnMarkers[i] = Obj("Column Spawn " + (i + 1), g, columns[i], 20);
                endMarkers[i] = Obj("Column End " + (i + 1), g, columns[i], -20);
            }
            gm.bgGrid[0].GetComponent<Button>().onClick.AddListener(gm.OnGameOverForCol1);
            gm.bgGrid[1].GetComponent<Button>().onClick.AddListener(gm.OnGameOverForCol2);
            gm.bgGrid[2].GetComponent<Button>().onClick.AddListener(gm.OnGameOverForCol3);
            gm.bgGrid[3].GetComponent<Button>().onClick.AddListener(gm.OnGameOverForCol4);
            var firstTile = Obj("First Tile", g, 0, 20);
            // A 10 by 4 trigger box at the spawn height of y = 20.
            Add<BoxCollider2D>(Obj("Spawn Trigger", g, 0, 20)).size = new Vector2(10, 4);
            var hitLine = Obj("Hit Line", g, 0, -8);
            // Unity throws if "Collider2" is not a tag defined in the project, which would stop
            // Build here.
            hitLine.tag = "Collider2";
            // A thin 10 by 0.5 box at y = -8, also handed to the game manager as Collider2.
            Add<BoxCollider2D>(hitLine).size = new Vector2(10, 0.5f);
            s.Tiles = Obj("Tiles", g);
            var score = Label("Score", g, "0", 8);
            var stars = new GameObject[3];
            // Three hidden stars at x = -1, 0 and 1 near the score.
            for (int i = 0; i < 3; i++) stars[i] = Img("Star " + (i + 1), g, -1 + i, 7, false).gameObject;
            var rewardCounter = Img("Reward Counter", g, 3, 8, false).gameObject;
            var rewardText = Label("Reward Count", g, "0", 7);
            var overlay = Img("Overlay", g, 0, 0, false).gameObject;
            // The order matters: index 0 to 3 feed the Lady, Heart, Butterfly and Glitter reward
            // fields in the shared table.
            var effects = new[] { "Reward Effect Lady", "Reward Effect Heart", "Reward Effect Butterfly", "Reward Effect Glitter" };
            var effectObjects = new GameObject[4];
            for (int i = 0; i < 4; i++) effectObjects[i] = Particles(effects[i], g).gameObject;
            var exit = Add<GameplaytoMenu>(s.Gameplay);
            exit.ThemesPanel = s.ThemesPanel;
            exit.MenuPanel = s.MenuPanel;
            // Exit calls the GameplaytoMenu component on Gameplay, which holds the themes and menu
            // panels.
            Btn("Exit", g, "Exit", -4, 9, exit.OnExitClick);

            // demo serves as the game manager's Demo, the pooler's Demo and the tiles' tapSound.
            var demo = Add<AudioSource>(s.Gameplay);
            var music = Add<AudioSource>(s.Gameplay);
            var music1 = Add<AudioSource>(s.Gameplay);
            // Both music sources share one clip. Resources.Load returns null if no "Piano/48" clip
            // exists in a Resources folder.
            music.clip = music1.clip = Resources.Load<AudioClip>("Piano/48");

            // High score popup and results live beside gameplay, which the results hide.
            s.HighScorePopup = Obj("High Score Popup", s.Canvas.transform, 0, 0, false);
            var highScoreText = Label("New High Score", s.HighScorePopup.transform, "New High Score!");
            // Continue first hides this popup, then calls the game manager's OnGameOver.
            Btn("Continue", s.HighScorePopup.transform, "Continue", 0, -3, Show(s.HighScorePopup, false), gm.OnGameOver);
            s.GameOverPopup = Obj("Game Over Popup", s.Canvas.transform, 0, 0, false);

            gm.Star1 = stars[0]; gm.Star2 = stars[1]; gm.Star3 = stars[2];
            gm.scoreDisplayer = score; gm.EndMarkerReward = rewardCounter;
            gm.InstanceAlbumSelectorGameManager = albums; gm.InstanceSongFunctionalityGameManager = songClick; gm.InstanceSongListController = songList;
            gm.Demo = demo; gm.LevelSlider = levelSlider; gm.CloneParent = s.Tiles; gm.GameOverPopup = s.GameOverPopup;
            gm.HighScoreText = highScoreText; gm.HighScorePopup = s.HighScorePopup; gm.Collider2 = hitLine;
            gm.GameplayPanel = s.Gameplay; gm.overLayPanel = overlay;

            // The pooler gets the spawn markers at y = 20; the tiles get the end markers through
            // obje1 to obje4 in the shared table.
            pooler.obj1 = spawnMarkers[0]; pooler.obj2 = spawnMarkers[1]; pooler.obj3 = spawnMarkers[2]; pooler.obj4 = spawnMarkers[3];
            pooler.CloneParent = s.Tiles; pooler.Panel = s.Gameplay;
            pooler.Demo = demo; pooler.DemoMusic = music; pooler.DemoMusic1 = music1;
            spawner.firstTileGenerator = firstTile;

            // The four tile prefabs, kept inactive outside the canvas. Ten tap tiles outnumber those
            // on screen at once, and as a multiple of five the same two carry every reward.
            var shared = new object[]
            {
                "scoreDisplayer", score, "instanceTheme", themes, "tapSound", demo, "EndMarkerReward", rewardCounter, "RewardShower", rewardText,
                "RewardEffectLady", effectObjects[0], "RewardEffectHeart", effectObjects[1], "RewardEffectButterfly", effectObjects[2], "RewardEffectGlitter", effectObjects[3],
                "GlitterMat", new Material(), "HeartMat", new Material(), "ButterflyMat", new Material(), "BugMat", new Material(),
                "GameOverPopup", s.GameOverPopup, "GameplayPanel", s.Gameplay, "CloneParent", s.Tiles, "HighScoreText", highScoreText, "HighScorePopup", s.HighScorePopup,
                "obje1", endMarkers[0], "obje2", endMarkers[1], "obje3", endMarkers[2], "obje4", endMarkers[3],
            };
            // Heights set the trigger box size and the positions of head, tip and end markers, for
            // example a long tile's end marker at y = 10.
            var tiles = new (TileType type, string child, float height)[]
            {
                (TileType.TapTile, "Tap Tile", 4), (TileType.SlideTileSmall, "Slide Tile Small", 6),
                (TileType.SlideTileMedium, "Slide Tile Medium", 8), (TileType.SlideTileLong, "Slide Tile Long", 10),
            };
            foreach (var (type, childName, height) in tiles)
            {
                var prefab = TilePrefab(type, childName, height, shared);
                // Each pool's tag equals its dictionary key, such as "SlideTileMedium".
                s.Prefabs[type.ToString()] = prefab;
                pooler.pools.Add(new ObjectPooler.Pool { tag = type.ToString(), prefab = prefab, size = type == TileType.TapTile ? 10 : 3 });
            }
            pooler.TapTile = s.Prefabs["TapTile"]; pooler.SlideTileSmall = s.Prefabs["SlideTileSmall"];
            pooler.SlideTileMedium = s.Prefabs["SlideTileMedium"]; pooler.SlideTileLong = s.Prefabs["SlideTileLong"];
            // Set matches these names against the background theme's fields, so any name its type
            // lacks is skipped.
            Set(backgroundTheme, "TapTile", pooler.TapTile, "SlideTileSmall", pooler.SlideTileSmall, "SlideTileMedium", pooler.SlideTileMedium, "SlideTileLong", pooler.SlideTileLong);

            // Results.
            Transform r = s.GameOverPopup.transform;
            // The results popup holds references to every panel it can return to, plus the theme
            // widgets and the reward counter.
            var results = Add<GameOverPopupTransitions>(s.GameOverPopup);
            results.AlbumPanel = s.AlbumPanel; results.SongListPanel = s.SongListPanel; results.ThemesPanel = s.ThemesPanel; results.HomePanel = s.HomePanel;
            results.HighScorePopup = s.HighScorePopup; results.GameplayPanel = s.Gameplay; results.CloneParent = s.Tiles;
            results.HighScoreText = Label("High Score", r, "", 4);
            results.Score = Label("Result Score", r, "", 5);
            results.reward_Coins = Label("Coins Reward", r, "", 3);
            results.reward_Diamonds = Label("Diamonds Reward", r, "", 2);
            // The heart label's parent is the Hearts button, whose parent is the Top Button
            // Container, so parent.parent reaches the container.
            results.LevelSlider = menu.LevelSlider; results.TopButtonContainer = menu.Heart.transform.parent.parent.gameObject;
            results.PlayBase = themes.PlayShade.gameObject; results.Play = themes.Play.gameObject; results.TopShade = themes.TopShade;
            results.a = themes.ThemeFrontBG.gameObject; results.b = themes.ThemeBackBG.gameObject; results.c = themes.Back.gameObject;
            results.d = s.HighScorePopup; results.e = overlay; results.f = rewardCounter; results.g = s.ThemesPanel;
            results.RewardText = rewardText; results.songListController = songList;
            // Hidden until something activates it.
            results.Loader = Img("Loader", r, 0, 0, false).gameObject;
            for (int i = 0; i < 3; i++)
            {
                // Each of the three result stars has a matching inactive particle effect at the
                // same index.
                results.starList.Add(Img("Result Star " + (i + 1), r, -1 + i, 6, false).gameObject);
                results.particleList.Add(Particles("Result Star Effect " + (i + 1), r).gameObject);
            }
            // Below the menu bar, which the popup covers: a click by name takes these first.
            Btn("Songs", r, "Songs", -2, -9.5f, results.OnSongsClick);
            Btn("Replay", r, "Replay", 0, -9.5f, results.OnReplayClick);
            Btn("Home", r, "Home", 2, -9.5f, results.OnHomeClick);
        }

        /// <summary>A tile root (Cube, TileParent, trigger box) whose child 0 holds the tile's controller,
        /// its image and its tap (button) or hold (pointer-down) event.</summary>
        static GameObject TilePrefab(TileType type, string childName, float height, object[] shared)
        {
            // The root is named after the type, such as "TapTile_Parent". It has no parent and
            // starts inactive, so it never shows or wakes on its own.
            var root = Obj(type + "_Parent", null, 0, 0, false);
            var cube = Add<Cube>(root);
            Add<TileParent>(root);
            // The trigger box is 1.5 wide and as tall as the tile.
            Add<BoxCollider2D>(root).size = new Vector2(1.5f, height);
            var tile = Obj(childName, root.transform);
            Add<Image>(tile);
            // A second Cube on child 0; both Cubes get the same shared and specific fields at the
            // end.
            var childCube = Add<Cube>(tile);
            GameObject glitter;
            if (type == TileType.TapTile)
            {
                var tap = Add<TileTapController>(tile);
                var tapButton = Add<Button>(tile);
                // The tap controller's handler runs first, then the root Cube's IsPressed.
                tapButton.onClick.AddListener(tap.TaskonTapTile);
                tapButton.onClick.AddListener(cube.IsPressed);
                Img("Point", Img("Base", tile.transform).transform);
                Img("Shine", tile.transform);
                Img("Touch", tile.transform);
                // Hidden at y = 1, with its own button that calls OnGlitterClick.
                glitter = Img("Glitter", tile.transform, 0, 1, false).gameObject;
                Img("Glitter Glow", glitter.transform);
                Add<Button>(glitter).onClick.AddListener(tap.OnGlitterClick);
                // The shared table goes in first and the tile's own glitter after it, so the
                // specific value is the one that stays.
                Set(tap, shared);
                Set(tap, "Glitter", glitter);
            }
            else
            {
                // Held as a MonoBehaviour so Set and CreateDelegate can treat the three controller
                // types alike.
                MonoBehaviour hold = type == TileType.SlideTileSmall ? Add<SlideTileSmallController>(tile)
                    : type == TileType.SlideTileMedium ? (MonoBehaviour)Add<SlideTileMediumController>(tile) : Add<SlideTileLongController>(tile);
                var fill = Img("Fill", tile.transform);
                // The head sits 1 above the bottom edge: for height 6 that is -6 / 2 + 1 = -2.
                var head = Img("Head", tile.transform, 0, -height / 2 + 1);
                Img("Head Glow", head.transform, 0, 0, false);
                Img("Extra", tile.transform);
                glitter = Img("Glitter", tile.transform, 0, 1, false).gameObject;
                Img("Glitter Glow", glitter.transform);
                // The tip sits on the top edge: y = 3 for height 6, or 5 for height 10.
                var tip = Img("Tip", tile.transform, 0, height / 2);
                var reward = Img("Reward", tile.transform);
                var particles = new GameObject[4];
                for (int i = 0; i < 4; i++) particles[i] = Particles("Particle Effect " + (i + 1), tile.transform).gameObject;
                // Sparks and Trail are children of the second particle effect only.
                Obj("Sparks", particles[1].transform);
                Obj("Trail", particles[1].transform);
                var headStart = Obj("Head Start", tile.transform, 0, -height / 2 + 1);
                // The small tile starts its fill at 0.24 and the medium and long at 0.17. The same
                // value goes to the Image and to OriginalFillAmt.
                float fillStart = type == TileType.SlideTileSmall ? 0.24f : 0.17f;
                fill.fillAmount = fillStart;
                // Again, shared first and specific second. Glitter, Glitter1 and Glitter2 all
                // point at the one glitter object.
                Set(hold, shared);
                Set(hold, "FillColor", fill.gameObject, "Head", head.gameObject, "SlideTileTip", tip.gameObject,
                    "HeadStarter", headStart, "HeadEnder", Obj("Head End", tile.transform, 0, height / 2 - 1),
                    "HeadEnderButterfly", Obj("Head End Butterfly", tile.transform, 0, height / 2 - 1.5f),
                    "SpareElement", Img("Glow", tile.transform).gameObject, "SpareElement2", Img("Head Extra", tile.transform).gameObject,
                    "ButterflyImg", Img("Butterfly", tile.transform, 0, 0, false).gameObject,
                    "Glitter", glitter, "Glitter1", glitter, "Glitter2", glitter, "RewardImage", reward,
                    "GlitterAnim1", Obj("Glitter Anim 1", glitter.transform), "GlitterAnim2", Obj("Glitter Anim 2", glitter.transform),
                    "GlitterAnim11", Obj("Glitter Anim 11", glitter.transform), "GlitterAnim12", Obj("Glitter Anim 12", glitter.transform),
                    "ParticleEffect", particles[0], "ParticleEffect2", particles[1], "ParticleEffect3", particles[2], "ParticleEffect4", particles[3],
                    "OriginalFillAmt", fillStart, "waitTime", 1f, "minRange", 0.2f, "maxRange", 1f);
                var trigger = Add<EventTrigger>(tile);
                var entry = new EventTrigger.Entry();
                // Builds the method name from the type, such as "TaskOnSlideTileLongClick". A
                // controller without that parameterless method makes CreateDelegate throw during
                // Build.
                UnityAction press = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), hold, "TaskOn" + type + "Click");
                // The event data is ignored. Each entry fires the controller's handler, then the
                // root Cube's IsPressed.
                entry.callback.AddListener(data => press());
                entry.callback.AddListener(data => cube.IsPressed());
                trigger.triggers.Add(entry);
                // The root Cube gets the same fill, head and starting fill values as the hold
                // controller.
                Set(cube, "FillColor", fill.gameObject, "Head", head.gameObject, "HeadStarter", headStart, "OriginalFillAmt", fillStart);
            }
            // End markers sit on the root at y = height and height + 1, for example 4 and 5 for a
            // tap tile.
            var endMarker = Obj("End Marker", root.transform, 0, height);
            var endMarkerGlitter = Obj("End Marker Glitter", root.transform, 0, height + 1);
            foreach (var c in new[] { cube, childCube })
            {
                // Both the root Cube and the child Cube take the shared table, then their own
                // glitter, end markers and root reference.
                Set(c, shared);
                Set(c, "Glitter", glitter, "EndMarker", endMarker, "EndMarkerGlitter", endMarkerGlitter, "TopParent", root);
            }
            return root;
        }

        /// <summary>
        /// Adds the ad, store, social, clock, timer, MIDI, music and decoration objects under root.
        /// It also fills the Preloader, Clock, MoonCamera, Sprinkler and TileChangerObject handles.
        /// </summary>
        static void BuildServices(GameScene s, Transform root)
        {
            var ads = Obj("Ads", root);
            var admob = Add<AdmobAdController>(ads);
            // The preloader image starts hidden; the ad controller is given it as preloader.
            s.Preloader = Img("Preloader", ads.transform, 0, 0, false).gameObject;
            admob.preloader = s.Preloader;
            var google = Add<GoogleMobileAdsManager>(ads);
            // Fixed settings handed to the ads manager: three load attempts and one string per ad
            // unit.
            google.loadAttempts = 3;
            google.AndroidBannerAdUnitID = "banner";
            google.AndroidInterstitialAdUnitID = "interstitial";
            google.AndroidRewardedVideoAdUnitID = "rewarded";
            Add<UnityAdsManager>(ads).gameId = "game";
            Add<Purchaser>(Obj("Store", root)).products = new[] { "remove_ads" };
            Add<FbLoginShare>(Obj("Facebook", root));

            s.Clock = Obj("Clock", root, 0, -10);
            // The clock's Text sits on the same object as the animator that gets it as
            // digitalDisplay.
            Add<ClockAnimator>(s.Clock).digitalDisplay = Add<Text>(s.Clock);
            Add<Timer>(Obj("Timer", root));
            var reader = Obj("Midi Reader", root);
            // The reader's tap sound is an AudioSource on its own object, with no clip set here.
            Add<MidiReader>(reader).buttonTapSound = Add<AudioSource>(reader);
            // Resources.Load returns null if no "MusicNotes" text asset exists.
            Add<LoadMusic>(Obj("Load Music", root)).musicFile = Resources.Load<TextAsset>("MusicNotes");

            Add<Rotater>(Obj("Rotater", root, 4, -10));
            s.MoonCamera = Obj("Moon Camera", root, 0, 0);
            // Obj always sets z to 0, so the camera's -10 depth is applied afterwards.
            s.MoonCamera.transform.localPosition = new Vector3(0, 0, -10);
            // The moon component is given the camera's GameObject as cam.
            Add<BillboardMoon>(Obj("Moon", root, 5, 5)).cam = s.MoonCamera;
            s.Sprinkler = Obj("Sprinkler", root, -4, -10);
            var sprinkler = Add<SprinklerAudio>(s.Sprinkler);
            sprinkler.audioStart = Add<AudioSource>(s.Sprinkler);
            // Start and loop sounds are separate sources on the sprinkler, with different clips.
            sprinkler.audioStart.clip = Resources.Load<AudioClip>("Piano/60");
            sprinkler.audioLoop = Add<AudioSource>(s.Sprinkler);
            sprinkler.audioLoop.clip = Resources.Load<AudioClip>("Piano/72");
            sprinkler.fadeSpeed = 2f;
            s.TileChangerObject = Obj("Tile Changer", root, 0, -10);
            var changer = Add<TileChanger>(s.TileChangerObject);
            // Only the tap tile version starts visible; the three slide tile versions start
            // hidden.
            changer.TapTile = Img("Changer Tap Tile", s.TileChangerObject.transform).gameObject;
            changer.LongTileSmall = Img("Changer Slide Tile Small", s.TileChangerObject.transform, 0, 0, false).gameObject;
            changer.LongTileMedium = Img("Changer Slide Tile Medium", s.TileChangerObject.transform, 0, 0, false).gameObject;
            changer.LongTileLong = Img("Changer Slide Tile Long", s.TileChangerObject.transform, 0, 0, false).gameObject;
        }
    }
}
