/*
 * Shows one quest row on the quest form: its name, progress percentage and item icon. SetQuest
 * looks the quest up and hides the row when none is found. A quest that just reached its count is
 * marked Completed, with a grow-and-strikethrough animation. A new quest is revealed with a fade
 * and a typing effect. formQuests.instance.Delay is shared by all rows, so each completion pushes
 * later reveals back by 3 seconds.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapQuest : MonoBehaviour
{
    public Image QuestImage;
    public Image QuestFrame;
    public TextMeshProUGUI labelQuest;
    public TextMeshProUGUI labelCompleted;
    public Quest Quest;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetQuest(string _quest)
    {
        Quest = Main.main.Player.getQuest(_quest);

        gameObject.SetActive(Quest != null);

        if (Quest != null)
        {
            labelQuest.text = I2.Loc.LocalizationManager.GetTermTranslation(_quest);
            // Rounded percentage; for example, 7 found of 12 gives 58.33, shown as 58%.
            labelCompleted.text = Mathf.RoundToInt((float)Quest.QtdeFound / Quest.Qtde * 100).ToString() + "%";
            QuestImage.sprite = Map.instance.getQuestSprite(Quest.Ingred);

            if (!Quest.Completed && Quest.QtdeFound >= Quest.Qtde)
            {
                transform.DOScale(Vector3.one * 1.35f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    MasterAudio.PlaySound("sfx_objectivecompleted");
                    RiscaFonte();
                })
                    .SetDelay(1f);
                transform.DOScale(Vector3.one, 0.5f).SetDelay(2.5f).SetEase(Ease.InBack);

                // Adds 3 seconds because this row's animation takes that long: the grow starts at
                // 1 s and the shrink ends at 3 s.
                formQuests.instance.Delay += 3f;
                Quest.Completed = true;
            }
            else if (Quest.Completed)
                RiscaFonte();

            if (Quest.New)
            {
                Quest.New = false;
                StartCoroutine(ShowQuestAnim(formQuests.instance.Delay));
            }
        }
    }

    void RiscaFonte()
    {
        labelQuest.fontStyle = FontStyles.Strikethrough;
        labelCompleted.fontStyle = FontStyles.Strikethrough;
    }

    IEnumerator ShowQuestAnim(float Delay)
    {
        labelQuest.maxVisibleCharacters = 0;
        labelCompleted.maxVisibleCharacters = 0;
        QuestImage.color = new Color(QuestImage.color.r, QuestImage.color.g, QuestImage.color.b, 0f);
        QuestFrame.color = new Color(QuestFrame.color.r, QuestFrame.color.g, QuestFrame.color.b, 0f);

        yield return new WaitForSeconds(Delay + 0.5f);
        MasterAudio.PlaySound("quest_show");
        QuestFrame.DOFade(1f, 0.5f);
        QuestImage.DOFade(1f, 0.5f).SetDelay(0.5f);

        // The fourth argument delays each sound so it matches its tween: the icon fade at 0.5 s
        // and the text typing at 1 s and 2 s.
        MasterAudio.PlaySound("quest_show", 1f, null, 0.5f);
        labelQuest.DOMaxVisibleCharacters(labelQuest.text.Length, 1f).SetDelay(1f);
        labelCompleted.DOMaxVisibleCharacters(labelCompleted.text.Length, 0.3f).SetDelay(2f);

        MasterAudio.PlaySound("sfx_writing", 1f, null, 1f);
        MasterAudio.PlaySound("sfx_writing", 1f, null, 2f);
    }
}
