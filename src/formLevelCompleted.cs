/*
 * Runs the animated level-completed screen. OnEnable resets the labels, hides objective slots
 * beyond the board's objective count and starts DoTheMagic. DoTheMagic works out the star count
 * and keeps the best result in save data. It then counts up score, time, moves and, in challenge
 * mode when no extra moves were bought, remaining moves, one after another. Stars appear as the
 * counted score passes each threshold. Objective slots are then filled in a fixed order with
 * staggered delays. Pressing any key raises Turbo to 5, which speeds up the waits and counters
 * that remain.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class formLevelCompleted : MonoBehaviour
{
    public static formLevelCompleted instance;

    [Header("Config")]
    public GameObject btContinue;
    public RectTransform Star1;
    public RectTransform Star2;
    public RectTransform Star3;
    public TextMeshProUGUI labelScore;
    public TextMeshProUGUI lbMoves;
    public TextMeshProUGUI lbRemainingMoves;
    public TextMeshProUGUI lbTime;

    [Header("Runtime")]
    public ObjectiveCompleted[] Objectives;
    public float ScoreAnim = 0.0f;

    /// <summary>
    /// Every wait is divided by Turbo, and the time and moves counters advance Turbo times faster.
    /// At 1.4 a 2-second wait lasts about 1.43 s; at 5 it lasts 0.4 s.
    /// </summary>
    public float Turbo = 1.4f;

    void Start()
    {
        Turbo = 1.4f;
    }

    private void OnEnable()
    {
        StartCoroutine("DoTheMagic");
        instance = this;

        lbRemainingMoves.text = "0";
        lbMoves.text = "0";
        lbTime.text = "0:00";
        labelScore.text = "0";

        for (int x = 0; x < Objectives.Length; x++)
        {
            var objectiveUI = Objectives[x];
            // Slot x stays active while x is below the objective count; if Qtde() returns 3, slots
            // 0 to 2 show.
            objectiveUI.gameObject.SetActive(x <= Board.board.Objectives.Qtde()-1);
            objectiveUI.spriteObjective.gameObject.transform.localScale = Vector3.zero;
        }
    }

    public IEnumerator DoTheMagic()
    {
        MasterAudio.PlaySound("sfx_menu_in");
        // Stars start at 1 and rise when the score reaches each threshold. With Star2Score 1000
        // and Star3Score 2000, a score of 1500 gives 2 stars.
        Board.board.Statistics.Stars = 1;
        if (Board.board.Statistics.Score >= Board.board.Info.Star2Score)
            Board.board.Statistics.Stars = 2;
        if (Board.board.Statistics.Score >= Board.board.Info.Star3Score)
            Board.board.Statistics.Stars = 3;

        // Mathf.Max keeps the best result, so a replay with fewer stars never lowers the stored
        // count.
        Main.main.Player.SaveData.LevelInfo(Main.main.Player.SaveData.Level).Stars = Mathf.Max(Main.main.Player.SaveData.LevelInfo(Main.main.Player.SaveData.Level).Stars, Board.board.Statistics.Stars);
        Board.board.SaveLogIfNecessary();

        Star1.gameObject.SetActive(false);
        Star2.gameObject.SetActive(false);
        Star3.gameObject.SetActive(false);
        lbRemainingMoves.transform.parent.gameObject.SetActive(Main.main.Player.SaveData.GameMode == GameMode.gmChallenge);

        yield return new WaitForSeconds(2 / Turbo);

        var scoreProgress = 0.0f;
        while (scoreProgress < 1)
        {
            // The score counter is not scaled by Turbo, so it always takes about one second of
            // frame time.
            scoreProgress = Mathf.Clamp(scoreProgress + Time.deltaTime, 0, 1);
            labelScore.text = Mathf.RoundToInt(Board.board.Statistics.Score * scoreProgress).ToString();
            MasterAudio.PlaySound("sfx-results-number-increase");

            // Star1 shows on the first frame whatever the score is, because the minimum result is
            // one star.
            if (!Star1.gameObject.activeSelf)
            {
                ShowStar(Star1);
                MasterAudio.PlaySound("1Star");
            }
            // The threshold is checked against the rounded score on screen, so the star appears as
            // the shown number reaches it.
            if (!Star2.gameObject.activeSelf && Mathf.RoundToInt(Board.board.Statistics.Score * scoreProgress) >= Board.board.Info.Star2Score)
            {
                ShowStar(Star2);
                MasterAudio.PlaySound("2Star");
            }
            if (!Star3.gameObject.activeSelf && Mathf.RoundToInt(Board.board.Statistics.Score * scoreProgress) >= Board.board.Info.Star3Score)
            {
                ShowStar(Star3);
                MasterAudio.PlaySound("3Star");
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.3f / Turbo);
        float timeProgress = 0.0f;
        while (timeProgress < 1)
        {
            timeProgress = Mathf.Clamp(timeProgress + (Time.deltaTime * Turbo), 0, 1);
            // For example, TimePlaying of 125 at full progress gives the text "2:05".
            var t = System.TimeSpan.FromSeconds(Board.board.Statistics.TimePlaying * timeProgress);
            lbTime.text = string.Format("{0}:{1:D2}", t.Minutes, t.Seconds);
            MasterAudio.PlaySound("sfx-results-number-increase");
            yield return null;
        }

        yield return new WaitForSeconds(0.3f / Turbo);
        float movesProgress = 0.0f;
        while (movesProgress < 1)
        {
            movesProgress = Mathf.Clamp(movesProgress + (Time.deltaTime * Turbo), 0, 1);

            // On the final frame the exact value is written instead of a rounded product.
            if (movesProgress < 1)
                lbMoves.text = Mathf.RoundToInt(Board.board.Statistics.MovementsOnLevelCompleted * movesProgress).ToString();
            else
                lbMoves.text = Board.board.Statistics.MovementsOnLevelCompleted.ToString();

            MasterAudio.PlaySound("sfx-results-number-increase");
            yield return null;
        }

        // In any other case the label keeps the "0" set in OnEnable.
        if (Main.main.Player.SaveData.GameMode == GameMode.gmChallenge && !Board.board.Statistics.BoughtExtraMoves)
        {
            movesProgress = 0.0f;
            while (movesProgress < 1)
            {
                movesProgress = Mathf.Clamp(movesProgress + (Time.deltaTime * Turbo), 0, 1);

                if (movesProgress < 1)
                    lbRemainingMoves.text = Mathf.RoundToInt(Board.board.Statistics.MovementsLeftOnLevelCompleted * movesProgress).ToString();
                else
                    lbRemainingMoves.text = Board.board.Statistics.MovementsLeftOnLevelCompleted.ToString();

                MasterAudio.PlaySound("sfx-results-number-increase");
                yield return null;
            }
        }

        // Delay starts at 0.5/Turbo and grows by 0.3/Turbo for each objective shown. With Turbo
        // 1.4, three objectives get delays of about 0.36, 0.57 and 0.79 s.
        float Delay = 0.5f / Turbo;
        int ObjectiveIndex = 0;
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Chest);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Token1);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Token2);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Token3);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Token4);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Token5);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Chain);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Crystal);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Ice);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Lava);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Metal);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Stone);
        CheckObjective(ref ObjectiveIndex, ref Delay, Board.board.Objectives.Thing);
        // Hides the slots left over, up to index 4, so Objectives must hold at least five entries.
        while (ObjectiveIndex < 5)
        {
            Objectives[ObjectiveIndex].Hide();
            ObjectiveIndex++;
        }

        MasterAudio.PlaySound("sfx-levelcompleted-goals");
        yield return new WaitForSeconds(Delay + 1.5f/Turbo);
    }

    private void ShowStar(RectTransform star)
    {
        star.gameObject.SetActive(true);
        star.transform.localScale = new Vector3(0, 0, 1);
        // After the pop-in, the star's parent starts an endless yoyo squash and a bob of 3 units;
        // loops of -1 run until they are killed.
        star.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            star.transform.parent.DOScale(new Vector3(1, 0.9f, 1), 0.5f).SetEase(Ease.InBack).SetLoops(-1, LoopType.Yoyo);
            star.transform.parent.DOLocalMoveY(3, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetRelative();
        });
    }

    /// <summary>
    /// Fills the next slot only when the objective's Qtde is above zero, and through ref it moves
    /// both the slot index and the stagger delay forward.
    /// </summary>
    void CheckObjective(ref int ObjectiveIndex, ref float Delay, BoardObjective _objective)
    {
        if (_objective.Qtde > 0)
        {
            Objectives[ObjectiveIndex].Show(Main.main.SpriteAtlas.GetSprite(_objective.LevelObjective.ObjectiveSprite.sprite.name), Delay, _objective.Qtde, 0);
            Delay += 0.3f / Turbo;

            ObjectiveIndex++;
        }
    }

    private void Update()
    {
        // The coroutine reads Turbo at each step, so a key press speeds up only the waits and
        // counters that come after it.
        if (Input.anyKey)
            Turbo = 5;
    }
}
