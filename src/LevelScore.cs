/*
 * Turns the animated score into three star gauges, remaining-points labels and a segmented
 * progress bar every frame, using the three target scores in Board.board.Info. FixedUpdate fires
 * each star's reward once, guarded by the Ready flags. ShowStar starts looping tweens on the star
 * and on its copy in the hover panel. Pointer enter and exit fade that panel, ScoreHelp, in and
 * out.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelScore : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public Image Star1, Star2, Star3;
    public Image Star1Help, Star2Help, Star3Help;

    public AnimatedValue CurrentScore;

    public Image ProgressBar;

    /// <summary>
    /// Progress bar fractions where each star sits. The bar reaches Star1Fill exactly at Star1Score
    /// and Star2Fill exactly at Star2Score.
    /// </summary>
    private const float Star1Fill = 0.21f;
    private const float Star2Fill = 0.53f;
    private const float Star3Fill = 0.91f;

    public CanvasGroup ScoreHelp;


    public TMPro.TextMeshProUGUI labelScore1;
    public TMPro.TextMeshProUGUI labelScore2;
    public TMPro.TextMeshProUGUI labelScore3;

    [Header("RunTime")]
    public bool Star1Ready = false;
    public bool Star2Ready = false;
    public bool Star3Ready = false;
    public bool HelpVisible = false;

    public static LevelScore instance;
    public void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Star1.gameObject.SetActive(true);
        Star2.gameObject.SetActive(true);
        Star3.gameObject.SetActive(true);

        Star1.fillAmount = 0;
        Star2.fillAmount = 0;
        Star3.fillAmount = 0;

        ScoreHelp.alpha = 0;
    }

    private void Update()
    {
        // Each star gauge runs from 0.15 at score 0 to 0.67 at that star's target, so a score
        // equal to the target shows 0.67. Only a score past the target makes the next check snap
        // it to 1.
        Star1.fillAmount = 0.15f + CurrentScore.CurrentValue / Board.board.Info.Star1Score * 0.52f;
        Star2.fillAmount = 0.15f + CurrentScore.CurrentValue / Board.board.Info.Star2Score * 0.52f;
        Star3.fillAmount = 0.15f + CurrentScore.CurrentValue / Board.board.Info.Star3Score * 0.52f;

        if (Star1.fillAmount > 0.67) Star1.fillAmount = 1;
        if (Star2.fillAmount > 0.67f) Star2.fillAmount = 1;
        if (Star3.fillAmount > 0.67f) Star3.fillAmount = 1;


        Star1Help.fillAmount = Star1.fillAmount;
        Star2Help.fillAmount = Star2.fillAmount;
        Star3Help.fillAmount = Star3.fillAmount;



        // Points still needed for each star, clamped to 0 once the star is reached and never above
        // the target itself.
        labelScore1.text = ((int)Mathf.Clamp(Board.board.Info.Star1Score - CurrentScore.CurrentValue, 0, Board.board.Info.Star1Score)).ToString();
        labelScore2.text = ((int)Mathf.Clamp(Board.board.Info.Star2Score - CurrentScore.CurrentValue, 0, Board.board.Info.Star2Score)).ToString();
        labelScore3.text = ((int)Mathf.Clamp(Board.board.Info.Star3Score - CurrentScore.CurrentValue, 0, Board.board.Info.Star3Score)).ToString();
        


        // Piecewise bar: up to Star1Score it covers 0 to 0.21, then 0.21 to 0.53 up to Star2Score
        // (0.32 is Star2Fill minus Star1Fill), then 0.53 to 0.91 up to Star3Score. Past Star3Score
        // the last segment keeps growing.
        if (CurrentScore.CurrentValue <= Board.board.Info.Star1Score)
            ProgressBar.fillAmount = (CurrentScore.CurrentValue / Board.board.Info.Star1Score) * Star1Fill;
        else if (CurrentScore.CurrentValue <= Board.board.Info.Star2Score)
            ProgressBar.fillAmount = Star1Fill + ((CurrentScore.CurrentValue - Board.board.Info.Star1Score) / (Board.board.Info.Star2Score - Board.board.Info.Star1Score)) * 0.32f;
        else
            ProgressBar.fillAmount = Star2Fill + ((CurrentScore.CurrentValue - Board.board.Info.Star2Score) / (Board.board.Info.Star3Score - Board.board.Info.Star2Score)) * (Star3Fill - Star2Fill);
    }



    private void FixedUpdate()
    {
        // The Ready flags make each reward fire only once. Several stars can fire in the same step
        // if the score jumps past more than one target.
        if(!Star1Ready && CurrentScore.CurrentValue >= Board.board.Info.Star1Score)
        {
            Star1Ready = true;
            labelScore1.gameObject.SetActive(false);

            ShowStar(Star1, Star1Help);
            MasterAudio.PlaySound("1Star");
        }

        if (!Star2Ready && CurrentScore.CurrentValue >= Board.board.Info.Star2Score)
        {
            Star2Ready = true;
            labelScore2.gameObject.SetActive(false);

            ShowStar(Star2, Star2Help);
            MasterAudio.PlaySound("2Star");
        }

        if (!Star3Ready && CurrentScore.CurrentValue >= Board.board.Info.Star3Score)
        {
            Star3Ready = true;
            labelScore3.gameObject.SetActive(false);

            ShowStar(Star3, Star3Help);
            MasterAudio.PlaySound("3Star");
        }
    }



    private void ShowStar(Image star, Image starHelp)
    {
        // All four tweens loop forever (-1, Yoyo), and nothing here stops them. They move the
        // parent transforms, and SetRelative makes the 3-unit bob start from the current local Y.
        star.transform.parent.DOScale(new Vector3(1.0f, 0.9f, 1.0f),0.5f).SetEase(Ease.InBack).SetLoops(-1, LoopType.Yoyo);
        star.transform.parent.DOLocalMoveY(3,0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetRelative();

        starHelp.transform.parent.DOScale(new Vector3(1.0f, 0.9f, 1.0f), 0.5f).SetEase(Ease.InBack).SetLoops(-1, LoopType.Yoyo);
        starHelp.transform.parent.DOLocalMoveY(3, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetRelative();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // HelpVisible keeps repeated enter or exit events from restarting the 0.5-second fade.
        if (!HelpVisible)
        {
            HelpVisible = true;

            DOTween.To(() => ScoreHelp.alpha, x => ScoreHelp.alpha = x, 1.0f, 0.5f);
        }
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (HelpVisible)
        {
            HelpVisible = false;
            DOTween.To(() => ScoreHelp.alpha, x => ScoreHelp.alpha = x, 0f, 0.5f);
        }
    }
}
