/*
 * Sets up the level scene. Start loads the saved level's board, starts the game and its
 * objectives, builds the objective HUD and fades in from black. BackToEditor either reloads the
 * editor or marks the level completed, advances and saves progress, and loads the map.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
    public GameObject btBackToEditor;

    void Start()
    {
        btBackToEditor.gameObject.SetActive(BoardEditor.Running);

        BoardSaveLoad.Load(Main.main.Player.SaveData.Level);
        Board.board.BoardCamera.enabled = false;
        Board.board.StartBoard();

        // UpdateObjectives runs only after the board and its objectives are started, because it
        // builds HUD entries from their Qtde values.
        Board.board.StartGame();
        Board.board.Objectives.Start();
        Board.board.Configuration.QuedaSpeed = 400;
        Board.board.Status = BoardStatus.bsShowing;
        LevelObjectives.instance.UpdateObjectives();
        Main.main.FadeOutBlack();
        
        RateControl.LogEvent();
    }

    void Update()
    {
        // With cheats on, holding N calls Skip on every frame it stays held.
        if (Main.main.IsCheatEnabled() && Input.GetKey(KeyCode.N))
        {
            Board.board.Skip();
        }
    }

    public void BackToEditor()
    {
        if (BoardEditor.Running)
        {
            SceneManager.LoadScene("editor", LoadSceneMode.Single);
            return;
        }

        Main.main.Player.SaveData.LevelInfo(Main.main.Player.SaveData.Level).Completed = true;
        // Finishing level 7 with UnlockedLevel 7 makes Level 8 and raises UnlockedLevel to 8.
        // Replaying an earlier level leaves UnlockedLevel as it was.
        Main.main.Player.SaveData.Level++;

        if (Main.main.Player.SaveData.Level > Main.main.Player.SaveData.UnlockedLevel)
        {
            Main.main.Player.SaveData.UnlockedLevel = Main.main.Player.SaveData.Level;
        }

        Main.main.Save();

        HeroBar.instance.SaveHeroBarProgress();

        LoadingScreen.LoadLevel("map");
    }

    public void OnDisable()
    {
        // Kills every active DOTween tween, including tweens started by other objects.
        DOTween.KillAll();
    }
}
