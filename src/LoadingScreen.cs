/*
 * Loads scenes in two stages behind a loading screen. The static LoadLevel can be called from any
 * scene: it stores the target in static fields, blocks the UI, fades to black and then loads the
 * "loading" scene. That scene's instance fades its panel in and loads the target asynchronously
 * with activation held back. It grows a progress bar from the load progress, then fades out, lets
 * the target scene activate and releases the UI through ExitNow. The static fields are what carry
 * the target across the scene change. The fog position is copied from Main on start and written
 * back at the end, so the drift looks continuous.
 */
using DG.Tweening;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public static string LevelToLoad = "mainmenu";

    public static bool LoadingNow = false;
    public static string LasttLevelLoaded = "";

    public TextMeshProUGUI label;

    public string LoadingText;
    public Image Progress;

    public bool ClickToContinue;
    private AsyncOperation async;
    public CanvasGroup CanvasGroup;

    public RectTransform Fog;

    private void Awake()
    {
        Main.main.BlackFront.gameObject.SetActive(value: false);
    }

    private void Start()
    {
        CanvasGroup.alpha = 0f;
        LoadingText = LocalizationManager.GetTermTranslation("loading");
        // Appends "..." only when the translation does not already contain it.
        label.text = ((!LoadingText.Contains("...")) ? (LoadingText + "...") : LoadingText);
        Fog.anchoredPosition = Main.main.Fog.anchoredPosition;
        StartCoroutine(LoadScene());
    }

    private void Update()
    {
        Fog.anchoredPosition = new Vector2(Fog.anchoredPosition.x - 50f * Time.deltaTime, Fog.anchoredPosition.y);
        // The fog scrolls left at 50 units per second. At x = -6484 it jumps back to 340, so one
        // cycle covers 6824 units, about 136.5 seconds.
        if (Fog.anchoredPosition.x <= -6484f)
        {
            Fog.anchoredPosition = new Vector2(340f, Fog.anchoredPosition.y);
        }
    }

    public void ExitNow()
    {
        Main.main.BlockedUITickCount = 1f;
        LoadingNow = false;
        Main.main.FadeOutBlack(null, 1f);
        Dialogs.CloseModals();
    }

    public static void LoadLevel(string _Level)
    {
        // A "paywall" load does not overwrite LasttLevelLoaded, so that field keeps the
        // destination that came before it.
        if (_Level != "paywall")
        {
            LasttLevelLoaded = _Level;
        }

        LoadingNow = true;
        LevelToLoad = _Level;
        // The UI stays blocked for a long period until ExitNow sets the count back to 1.
        Main.main.SetBlockedUITickCount(100f);
        Dialogs.CloseModals();
        LevelToLoad = _Level;
        Main.main.FadeInBlack(delegate
        {
            SceneManager.LoadSceneAsync("loading");
        }, 1f);
    }

    private IEnumerator LoadScene()
    {
        Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 48f);
        CanvasGroup.DOFade(1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        async = SceneManager.LoadSceneAsync(LevelToLoad);
        async.allowSceneActivation = false;
        float shownProgress = 0f;
        // Unity holds progress at 0.9 while allowSceneActivation is false, so the loop ends when
        // loading is done. shownProgress rises by at most 0.01 per ~0.01 s step and never passes
        // async.progress, which keeps the bar smooth. The width is 40 + 435·shownProgress: 0.5 gives
        // 257.5, and 0.9 gives 431.5 before the bar is snapped to the full 475.
        while (shownProgress < 0.9f)
        {
            if (shownProgress < async.progress)
            {
                shownProgress += 0.01f;
            }
            yield return new WaitForSeconds(0.01f);
            Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(40f + 435f * shownProgress, 48f);
        }
        Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(475f, 48f);
        CanvasGroup.DOFade(0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // Activation lets the target scene replace this one. ExitNow runs in the same frame,
        // before that switch happens.
        async.allowSceneActivation = true;
        Main.main.Fog.anchoredPosition = Fog.anchoredPosition;
        ExitNow();
    }

}
