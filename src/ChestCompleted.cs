/*
 * Shows a chest that drops, opens, reveals the next unfound item of the current level and fades
 * out, while awarding a 5000 score pop-up and counting the chest goal. Board.board.ChestsAnimating
 * holds the chest currently animating: it is set when an animation starts and cleared just before
 * despawn, unless a later chest has taken it.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestCompleted : MonoBehaviour {


    public SpriteRenderer Chest;
    public SpriteRenderer item;
    public SpriteRenderer ChestOpen;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void SpawnChest(Vector3 position)
    {

        PoolManager.Pools["BoardItems"].Spawn("ChestCompleted", position, Quaternion.identity).GetComponent<ChestCompleted>().Spawn();
    }

    void Spawn()
    {


        // With another chest animating, this one slides 100 units away from it: right if the other
        // is to its left, left otherwise; with none it only drops.
        if (Board.board.ChestsAnimating != null)
        {
            DoChestAnimation(Board.board.ChestsAnimating.transform.position.x < transform.position.x ? 100 : -100);
        } else
        {
            DoChestAnimation();
        }


        ScoreEffect.Spawn(5000, transform.position, 1.0f, 0.5f);

        Board.board.Objectives.Chest.QtdeCompleted++;
    }


   

    /// <summary>
    /// Polls every 0.5 s until no chest is animating, then runs the animation with no sideways
    /// offset.
    /// </summary>
    IEnumerator WaitEndChestAnimation()
    {
        while (Board.board.ChestsAnimating)
        {
            yield return new WaitForSeconds(0.5f);
        }

        DoChestAnimation();
    }

    public void OnSpawned()
    {
        Chest.color = new Color(1, 1, 1, 1);
        ChestOpen.gameObject.SetActive(true);
        ChestOpen.color = new Color(1, 1, 1, 0);

        item.color = new Color(1, 1, 1, 0);
        transform.localScale = Vector3.one * 0.7f;
        transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
    }

    void DoChestAnimation(int OffX = 0)
    {
        Board.board.LastMovementTickCount = -6;
        Board.board.ChestsAnimating = this;

        // Takes only the first item of the current level still short of its quantity, counts one
        // more found and shows its sprite; if none qualifies, the item keeps whatever sprite it
        // had.
        foreach(LevelItem lvlItem in Main.main.Player.SaveData.LevelItems)
        {
            if (lvlItem.Level == Main.main.Player.SaveData.Level && lvlItem.QtdeFound < lvlItem.Qtde)
            {
                item.sprite = Board.board.getLevelItemSprite(lvlItem.ItemName);
                lvlItem.QtdeFound++;
                Main.main.Player.LevelItemFound(lvlItem.ItemName);
                break;
            }
        }

        // Timeline: drop 0–2 s, open lid fades in 2–3 s, item appears and arcs 3–5 s, closed chest
        // returns 4–5 s, all fade out 6–7 s, then the chest is cleared and despawned.
        transform.DOMove(new Vector3(OffX, -64, 0), 2f).SetEase(Ease.InOutSine).SetRelative();
        ChestOpen.DOFade(1, 1).SetDelay(2).OnComplete(() => {
            Chest.color = new Color(1, 1, 1, 0);
        });
        MasterAudio.PlaySound("sfx_chest_open", 1f, null, 2);

        item.transform.localPosition = new Vector3(6, 18, -1);
        item.transform.localScale = Vector3.one * 0.2f;
        item.DOFade(1, 0.2f).SetDelay(3f);
        MasterAudio.PlaySound("sfx_item_found", 1f, null, 3);
        item.transform.DOLocalPath(new Vector3[] { new Vector3(6, 18, -1), new Vector3(100, 50, -1), new Vector3(0, 70, -1) }, 2f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(3).SetEase(Ease.InOutSine);
        item.transform.DOScale(0.55f, 1f).SetDelay(3).SetEase(Ease.OutBack);
        Chest.DOFade(1, 1f).SetDelay(4f);
        ChestOpen.DOFade(0, 1f).SetDelay(4f);
        Chest.DOFade(0, 1f).SetDelay(6f);
        item.DOFade(0, 1f).SetDelay(6).OnComplete(() => {
            if (Board.board.ChestsAnimating == this)
                Board.board.ChestsAnimating = null;
            PoolManager.Pools["BoardItems"].Despawn(this.transform);
        });
        MasterAudio.PlaySound("sfx_hide", 1f, null, 6f);
        MasterAudio.PlaySound("sfx_menu_in");
    }
}
