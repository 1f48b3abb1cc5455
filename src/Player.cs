/*
 * A player profile in the save. The constructor starts a new player at level 1 with the intro
 * and the hints to show. CheckIfQuestsAreCorrect, run when the map opens, hides the items of each
 * newly granted quest in the chest levels still ahead in its chapter, recounts every quest from
 * its items and marks done a quest finished after its chapter; LevelItemFound counts one more item
 * found for its quest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Player
{
    public PlayerSaveData SaveData;

    public Player(string name)
    {
        SaveData = new PlayerSaveData();
        SaveData.Name = name;
        SaveData.NeedShowIntro = true;
        SaveData.ShowHelp = true;
        SaveData.Level = 1;
        SaveData.UnlockedLevel = 1;
    }

    public Quest getQuest(string questName)
    {
        return SaveData.PlayerQuests.Quests.Find(q => q.Name == questName);
    }

    public PowerUpSave GetPowerUpSave(LevelPowerUps powerUp)
    {
        PowerUpSave save = SaveData.PowerUp.Find(p => p.PowerUp == powerUp);
        if (save == null)
        {
            save = new PowerUpSave { PowerUp = powerUp };
            SaveData.PowerUp.Add(save);
        }
        return save;
    }

    public void LevelItemFound(string itemName)
    {
        Quest quest = SaveData.PlayerQuests.Quests.Find(q => q.Ingred == itemName);
        quest.QtdeFound = Mathf.Min(quest.QtdeFound + 1, quest.Qtde);
    }

    public void CheckIfQuestsAreCorrect()
    {
        foreach (Quest quest in SaveData.PlayerQuests.Quests)
        {
            if (!SaveData.LevelItems.Exists(i => i.ItemName == quest.Ingred))
                PlaceItems(quest);

            quest.QtdeFound = 0;
            foreach (LevelItem item in SaveData.LevelItems)
            {
                if (item.ItemName == quest.Ingred)
                    quest.QtdeFound += item.QtdeFound;
            }

            // formQuests shows only the unlocked level's chapter, so a quest done after the map has
            // moved past its chapter is marked here; else the map would reopen the form for it forever.
            if (quest.QtdeFound >= quest.Qtde && Chapter(quest) < Chapter(SaveData.UnlockedLevel))
                quest.Completed = true;
        }
    }

    /// <summary>The last level of each chapter of formQuests and the last quest it lists.</summary>
    static readonly int[] ChapterEnd = { 11, 23, 39, 57, 77, 100 }, ChapterLastQuest = { 4, 9, 14, 20, 26, 32 };

    static int Chapter(int level) => Array.FindIndex(ChapterEnd, end => Math.Min(level, 100) <= end);

    static int Chapter(Quest quest) => Array.FindIndex(ChapterLastQuest, last => int.Parse(quest.Name.Replace("quest", "")) <= last);

    /// <summary>
    /// Deals the quest's items one at a time, round-robin, over the levels from UnlockedLevel to
    /// the end of the quest's chapter (the chapters of formQuests) whose level has a chest goal,
    /// since chests are what find items. With no such level they all go to UnlockedLevel.
    /// </summary>
    void PlaceItems(Quest quest)
    {
        int chapterEnd = ChapterEnd[Chapter(quest)];

        List<int> levels = new List<int>();
        for (int level = SaveData.UnlockedLevel; level <= chapterEnd; level++)
        {
            BoardObjectives objectives = BoardSaveLoad.LoadObjectives(level);
            if (objectives != null && objectives.Chest.Qtde > 0)
                levels.Add(level);
        }
        if (levels.Count == 0)
            levels.Add(SaveData.UnlockedLevel);

        int[] count = new int[levels.Count];
        for (int n = 0; n < quest.Qtde; n++)
            count[n % levels.Count]++;

        for (int i = 0; i < levels.Count; i++)
        {
            if (count[i] > 0)
                SaveData.LevelItems.Add(new LevelItem(levels[i], quest.Ingred, count[i]));
        }
    }
}
