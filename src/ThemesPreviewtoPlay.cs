/*
 * Starts gameplay from the theme preview's Play button. If no song is selected, it fills in a
 * fixed default song with its own timing and speed values. Only when the stored Heart count is
 * above zero does it copy timing, fall speed and duration values into MenuPanelTransitions. It
 * then marks the MIDI player ready, hands the song name to GameManagerDemo, starts playback and
 * opens the gameplay panel. With no hearts, the click ends after the default check and nothing new
 * is shown.
 */
using UnityEngine;

public class ThemesPreviewtoPlay : MonoBehaviour {
    public GameObject GameplayPanel;
    public GameObject NoHeartPopup;
    void Start () {

    }

    void Update()
    {


    }

    public void OnPlayClick()
    {
        Debug.Log("clicked");

        Debug.Log("MenuPanelTransitions.Instance.selectedSong" + MenuPanelTransitions.Instance.selectedSong);

        // Both null and empty count as no selection. The defaults below fill every tuning field
        // together, so they match the named song.
        if (MenuPanelTransitions.Instance.selectedSong == null || MenuPanelTransitions.Instance.selectedSong == string.Empty)
        {

            MenuPanelTransitions.Instance.selectedSong = "Let Her Go";
            MenuPanelTransitions.Instance.midMinDuration = 350;
            MenuPanelTransitions.Instance.midDuration = 600;
            MenuPanelTransitions.Instance.midMaxDuration = 850;
            MenuPanelTransitions.Instance.fallSpeed = 11;
            MenuPanelTransitions.Instance.endlessFallSpeed = 14;
            MenuPanelTransitions.Instance.songDuration = 243f;
        }


        Debug.Log("MenuPanelTransitions.Instance.selectedSong" + MenuPanelTransitions.Instance.selectedSong);

        // PlayerPrefs.GetInt returns 0 when the Heart key is absent, so in that case the click
        // does nothing further.
        if (PlayerPrefs.GetInt("Heart") > 0)
        {
            MidiPlayerNew.isReady = true;

            // The lookup key is the saved LastSongPlayed name, not selectedSong. Each matching
            // home entry overwrites the six values, and if no entry matches, the earlier values
            // stay.
            for (int i = 0; i < HomePanelController.Instance.allHomeSongs.homeSongsInfo.Count; i++)
            {
                if (PlayerPrefs.GetString("LastSongPlayed").Equals(HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].songName))
                {
                    Debug.Log("in check if");
                    MenuPanelTransitions.Instance.midMinDuration = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].midminDuration;
                    MenuPanelTransitions.Instance.midMaxDuration = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].midmaxDuration;
                    MenuPanelTransitions.Instance.midDuration = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].midDuration;
                    MenuPanelTransitions.Instance.fallSpeed = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].speed;
                    MenuPanelTransitions.Instance.endlessFallSpeed = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].endlessSpeed;
                    MenuPanelTransitions.Instance.songDuration = HomePanelController.Instance.allHomeSongs.homeSongsInfo[i].songDuration;

                }
            }

            // Album songs are checked after home songs, so a name found in both lists takes the
            // album's values. Within the albums, the last match wins.
            for (int i = 0; i < AlbumSelector.Instance.allAlbums.allAlbums.Count; i++)
            {
                for (int j = 0; j < AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs.Count; j++)
                {
                    if (PlayerPrefs.GetString("LastSongPlayed") == AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].name)
                    {
                        MenuPanelTransitions.Instance.midMinDuration = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].midminDuration;
                        MenuPanelTransitions.Instance.midDuration = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].midDuration;
                        MenuPanelTransitions.Instance.midMaxDuration = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].midmaxDuration;
                        MenuPanelTransitions.Instance.fallSpeed = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].speed;
                        MenuPanelTransitions.Instance.endlessFallSpeed = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].endlessSpeed;
                        MenuPanelTransitions.Instance.songDuration = AlbumSelector.Instance.allAlbums.allAlbums[i].allSongs[j].songDuration;

                    }
                }
            }

            MidiPlayerNew.isReady = true;
            // The menu's selectedSong is passed on as the song to play before OnSongClick starts
            // playback.
            GameManagerDemo.Instance.selectedHomeSong = MenuPanelTransitions.Instance.selectedSong;
            MidiPlayerNew.Instance.OnSongClick();
            GameplayPanel.gameObject.SetActive(true);
        }
    }
}
