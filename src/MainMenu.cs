/*
 * Runs the main menu scene. On start it makes sure a player is active, asking for a new one when
 * none exist. It then animates the play frame, extras and welcome label into view, starts the wind
 * sound and fades the black screen out. Button handlers either open dialogs held by Main or leave
 * through LoadingScreen.LoadLevel after saving. Every physics step, FixedUpdate refreshes the
 * welcome text and works out which of the Quit, Remove Ads and More Games buttons to show for the
 * current publisher and unlock state. The fog drifts with the same wrap rule as the loading
 * screen.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;

    public TextMeshProUGUI edWelcome;

    public Dialog formCreatePlayer;

    public formError formError;

    public Dialog formGameMode;

    public Dialog formPlayers;

    public RectTransform framePlay;

    public GameObject GameLogo;

    public CanvasGroup btExtras;

    public GameObject btLevelEditor;

    public RectTransform Fog;

    public Button btQuit;

    public Button btMoreGames;

    public Button btRemoveAds;

    private void Awake()
    {
        instance = this;
        // Clearing the editor placeholder name makes Start treat this player as unnamed.
        if (Main.main.Player != null && Main.main.Player.SaveData.Name == "Player(Editor)")
        {
            Main.main.Player.SaveData.Name = "";
        }
    }

    private void Start()
    {
        LoadingScreen.LasttLevelLoaded = "mainmenu";
        // With no usable player and an empty player list, the create-player form opens after a
        // 2-second delay while the UI is blocked. Otherwise the first player in the list becomes
        // active.
        if (Main.main.Player == null || Main.main.SaveData.ActivePlayerIndex == -1 || Main.main.Player.SaveData.Name == "")
        {
            if (Main.main.SaveData.playerList.Count == 0)
            {
                Main.main.SetBlockedUITickCount(5f);
                Dialogs.ShowDialog(formCreatePlayer, 2f, ShowDialogEffect.Move);
            }
            else
            {
                Main.main.SaveData.ActivePlayerIndex = 0;
            }
        }
        // Moves the frame 1200 units down, then tweens it back up by 1200 (relative) over 2 s
        // after a 0.5 s delay. It is back in place at 2.5 s, which is when the extras fade in and
        // the welcome label pops in.
        framePlay.anchoredPosition = new Vector2(framePlay.anchoredPosition.x, framePlay.anchoredPosition.y - 1200f);
        framePlay.DOAnchorPosY(1200f, 2f).SetEase(Ease.OutCirc).SetRelative()
            .SetDelay(0.5f);
        btExtras.alpha = 0f;
        btExtras.DOFade(1f, 0.5f).SetDelay(2.5f);
        edWelcome.transform.localScale = Vector3.zero;
        edWelcome.transform.DOScale(Vector3.one, 0.2f).SetDelay(2.5f).SetEase(Ease.OutBack);
        MasterAudio.PlaySound("sfx_menu_in", 1f, null, 1.5f);
        Main.main.SetBlockedUITickCount(3f);
        if (!Main.main.Config.LevelEditor)
        {
            btLevelEditor.gameObject.SetActive(value: false);
        }
        MasterAudio.PlaySound("sfx_wind", 1f, null, 0f, null, null, false, false);
        MasterAudio.FadeSoundGroupToVolume("sfx_wind", 1f, 1f);
        Main.main.FadeOutBlack(null, 0.5f);
    }

    public void OnDisable()
    {
        // DOTween.KillAll stops every active tween, not only the ones this menu started.
        DOTween.KillAll();
    }

    public void ChangePlayer()
    {
        Dialogs.ShowDialog(formPlayers);
    }

    public void Quit()
    {
        Dialogs.ShowDialog(Main.main.formQuitGame);
    }

    public void Options()
    {
        Dialogs.ShowDialog(Main.main.formOptions);
    }

    public void Play()
    {
        Main.main.Save();
        // The flag is cleared after Main.main.Save() has run, so that save does not contain the
        // change.
        if (Main.main.Player.SaveData.NeedShowIntro)
        {
            Main.main.Player.SaveData.NeedShowIntro = false;
            LoadingScreen.LoadLevel("intro");
        }
        else
        {
            LoadingScreen.LoadLevel("map");

        }
    }

    public void LevelEditor()
    {
        Main.main.Save();
        LoadingScreen.LoadLevel("editor");
    }

    public void Extras()
    {
        Dialogs.ShowDialog(Main.main.formExtras);
    }

    public void Update()
    {
        Fog.anchoredPosition = new Vector2(Fog.anchoredPosition.x - 50f * Time.deltaTime, Fog.anchoredPosition.y);
        if (Fog.anchoredPosition.x <= -6484f)
        {
            Fog.anchoredPosition = new Vector2(340f, Fog.anchoredPosition.y);
        }
    }

    private void FixedUpdate()
    {
        edWelcome.text = string.Format(LocalizationManager.GetTermTranslation("welcome"), (Main.main.Player != null) ? Main.main.Player.SaveData.Name : LocalizationManager.GetTermTranslation("player"));
        // Quit is shown only when the publisher is none of the five store builds listed here.
        btQuit.gameObject.SetActive(Main.main.Config.Publisher != Publisher.GoogleAndroidFree && Main.main.Config.Publisher != Publisher.GoogleAndroidFull && Main.main.Config.Publisher != Publisher.iOSFull && Main.main.Config.Publisher != Publisher.iOSFree && Main.main.Config.Publisher != Publisher.WindowsStore);
        // These lines read the activeSelf of the buttons set just above them, so their order
        // matters. Remove Ads shows only when Quit is hidden and the game is not unlocked; More
        // Games shows only when both are hidden. For example, iOSFree with a locked game hides
        // Quit, shows Remove Ads and hides More Games.
        btRemoveAds.gameObject.SetActive(!btQuit.gameObject.activeSelf && !Main.main.SaveData.UnlockedGame);
        btMoreGames.gameObject.SetActive(!btQuit.gameObject.activeSelf && !btRemoveAds.gameObject.activeSelf);
    }

    public void MoreGames()
    {
        formExtras.ShowMoreGames();
    }

    public void RemoveAds()
    {
        Dialogs.ShowDialog(Main.main.formRemoveAds.gameObject);
    }

}
