/*
 * One level button on the map. In play mode, Start reads the level's saved result to show one to
 * three stars, unlocks the next level when this one is completed, and marks the current level as
 * selected with a pulsing scale and a fading glow. In the editor, Update keeps the object name and
 * label in step with Level. Click moves the selection to this button, and clicking the level that
 * is already selected starts play through Map.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class MapLevel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Config")]
    public Sprite SpriteDisabled;
    public Sprite SpriteFinished;
    public Sprite SpriteSelected;
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public Image LevelSprite;
    public TextMeshProUGUI labelLevel;
    public Image Glow;

    [Header("Info")]
    public int Level;

    [Header("Runtime")]
    public LevelInfo LevelInfo;
    /// <summary>
    /// The selected button, shared by all buttons. Map scrolls to it, and Click turns off the old
    /// one's glow and tweens before taking over.
    /// </summary>
    public static MapLevel ActiveMapLevelButton;
    public Tweener Shake;

    void Start()
    {
        if (!Application.isPlaying)
            return;

        LevelInfo = Main.main.Player.SaveData.LevelInfo(Level);

        Star1.gameObject.SetActive(LevelInfo.Completed);
        Star2.gameObject.SetActive(LevelInfo.Stars >= 2);
        Star3.gameObject.SetActive(LevelInfo.Stars >= 3);

        if (LevelInfo.Completed)
            LevelSprite.sprite = SpriteFinished;

        labelLevel.text = Level.ToString();
        LevelSprite.sprite = SpriteDisabled;

        // Completing a level raises UnlockedLevel to the next one; for example, a completed level
        // 7 with UnlockedLevel 7 sets it to 8. It is never lowered here.
        if (LevelInfo.Completed && Main.main.Player.SaveData.UnlockedLevel < LevelInfo.Level + 1)
            Main.main.Player.SaveData.UnlockedLevel = LevelInfo.Level + 1;

        if (Main.main.Player.SaveData.UnlockedLevel >= Level)
            LevelSprite.sprite = SpriteFinished;

        Glow.gameObject.SetActive(false);

        if (Main.main.Player.SaveData.Level == Level)
        {
            ActiveMapLevelButton = this;
            LevelSprite.sprite = SpriteSelected;
            transform.DOScale(Vector3.one * 1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            Glow.color = new Color(1f, 1f, 1f, 0f);
            Glow.DOFade(0.65f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            Glow.gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            name = "MapLevel" + Level;
            labelLevel.text = Level.ToString();
        }
    }

    public void Click()
    {
        // A locked level plays a sound and dips to 0.9 scale, yo-yoing back over two loops; the
        // selection stays unchanged.
        if (Main.main.Player.SaveData.UnlockedLevel < Level)
        {
            MasterAudio.PlaySound("sfx_levellocked");
            transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f).SetLoops(2, LoopType.Yoyo);
            return;
        }

        if (ActiveMapLevelButton != null)
        {
            ActiveMapLevelButton.LevelSprite.sprite = SpriteFinished;
            ActiveMapLevelButton.Glow.gameObject.SetActive(false);
            DOTween.Kill(ActiveMapLevelButton.transform);
            ActiveMapLevelButton.transform.localScale = Vector3.one;
            ActiveMapLevelButton.Glow.DOKill();
        }

        ActiveMapLevelButton = this;
        LevelSprite.sprite = SpriteSelected;
        AnimateScaleSelected();
        Glow.color = new Color(1f, 1f, 1f, 0f);
        Glow.DOFade(0.65f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        Glow.gameObject.SetActive(true);
        MasterAudio.PlaySound("sfx_levelselect");

        // Compared before Level is written, so the first click only selects and a click on the
        // already selected level plays.
        if (Main.main.Player.SaveData.Level == Level)
            Map.instance.Play();

        Main.main.Player.SaveData.Level = Level;
    }

    void AnimateScaleSelected()
    {
        transform.DOScale(Vector3.one, 0.2f);
        transform.DOScale(Vector3.one * 1.1f, 0.5f).SetDelay(0.2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // DOKill(true) first completes the running scale tweens, then the hover pulse starts.
        transform.DOKill(true);
        Shake = transform.DOScale(Vector3.one * 1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutSine);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.DOKill(true);
        Shake.Kill(true);

        // The selected button goes back to its own pulse; any other button shrinks back to normal
        // scale.
        if (ActiveMapLevelButton == this)
        {
            AnimateScaleSelected();
            return;
        }

        transform.DOScale(Vector3.one, 0.2f);
    }
}
