/*
 * Brings a villain character onto the screen to speak one localized line and then sends it away
 * again, all with tweened effects. Show records the line's tag, sets the label, activates the
 * object and starts ShowNow. ShowNow dissolves a disintegration sprite into view and then swaps it
 * for a looping Spine animation, with the dialog and a typed-out text reveal. Hide (used in a
 * level) and HideMap (used on the map) close the dialog and play the exit animation. Both then run
 * HideNow, which reverses the entrance and finally deactivates the object and switches the music
 * playlist.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using Spine.Unity;
using System.Collections;
using Thinksquirrel.CShake;
using TMPro;
using UnityEngine;

public class Ysellian : MonoBehaviour
{
    public _2dxFX_DesintegrationFX Sprite2;

    public SkeletonAnimation Spine2;

    public Dialog Dialog;

    public TextMeshProUGUI label;

    public void Show(string Tag)
    {
        // Every call appends the tag with no check for duplicates, so showing the same tag twice
        // records it twice.
        Main.main.Player.SaveData.PlayerDialog.Dialogs.Add(Tag);
        Main.main.SetBlockedUITickCount(2f);
        label.text = Main.main.FixPlayerNameGender(LocalizationManager.GetTermTranslation(Tag));

        gameObject.SetActive(true);
        Sprite2.gameObject.SetActive(true);
        StartCoroutine(ShowNow());
        // Obstacles are hidden only in the scene named "level"; HideNow brings them back through
        // ShowObstacles on the non-map path.
        if (Application.loadedLevelName == "level")
            Board.board.HideObstacles();
    }

    private IEnumerator ShowNow()
    {
        yield return new WaitForSeconds(2f);
        MasterAudio.PlaySound("sfx_teleport");
        // The two tweens run in parallel and both last 3 seconds. The swap to the Spine character
        // hangs off the Seed tween's completion, so it happens 5 seconds after Show: 2 seconds of
        // wait plus 3 seconds of tweening.
        DOTween.To(() => Sprite2.Desintegration, delegate (float x)
        {
            Sprite2.Desintegration = x;
        }, 0f, 3f);
        DOTween.To(() => Sprite2.Seed, delegate (float x)
        {
            Sprite2.Seed = x;
        }, 0.97f, 3f).OnComplete(delegate
        {
            Sprite2.gameObject.SetActive(value: false);
            Spine2.gameObject.SetActive(value: true);
            Spine2.state.SetAnimation(0, "Intro1_Anime2", loop: true);
            Dialogs.ShowDialog(Dialog, 0f, ShowDialogEffect.Move);
            // Tweens the visible character count from zero up to the full text length over 1
            // second, so the line appears as if typed.
            label.maxVisibleCharacters = 0;
            label.DOMaxVisibleCharacters(label.text.Length, 1f).SetEase(Ease.Linear);
            MasterAudio.PlaySound("sfx_evil");
        });
        // The coroutine ends right after starting the tweens; the tweens and their callbacks keep
        // running on their own.
        yield return null;
    }

    public void Hide()
    {
        Dialogs.CloseDialog(Dialog);
        // The exit animation, thunder and shake start only after this 1-second move has completed.
        transform.DOMove(GameUtils.Translate(HeroBar.instance.SkillUse.transform.position, 0, 20, 0), 1f).OnComplete(delegate
        {
            Spine2.state.SetAnimation(0, "Intro2_Anime1", loop: false);
            MasterAudio.PlaySound("sfx_thunder");
            CameraShake.ShakeAll();
            StartCoroutine(HideNow());
        });
    }

    public void HideMap()
    {
        Dialogs.CloseDialog(Dialog);
        Spine2.state.SetAnimation(0, "Intro2_Anime1", loop: false);
        MasterAudio.PlaySound("sfx_thunder");
        CameraShake.ShakeAll();
        StartCoroutine(HideNow(true));
    }

    /// <summary>
    /// onMap = true skips restoring the board obstacles, the extra 1-second wait and the level-start
    /// message, none of which exist on the map.
    /// </summary>
    private IEnumerator HideNow(bool onMap = false)
    {
        yield return new WaitForSeconds(2f);
        CameraShake.ShakeAll();
        if (!onMap)
        {
            Board.board.ShowObstacles();
            yield return new WaitForSeconds(1f);
        }
        Spine2.state.SetAnimation(0, "Intro1_Anime2", loop: true);
        Sprite2.gameObject.SetActive(value: true);
        // Resetting alpha and disintegration means the sprite starts invisible and whole. It then
        // fades in over 0.5 s while the Spine skeleton fades out over the same time, a crossfade
        // back to the sprite.
        Sprite2._Alpha = 0f;
        Sprite2.Desintegration = 0f;
        DOTween.To(() => Sprite2._Alpha, delegate (float x)
        {
            Sprite2._Alpha = x;
        }, 1f, 0.5f);
        DOTween.To(() => Spine2.Skeleton.A, delegate (float x)
        {
            Spine2.Skeleton.A = x;
        }, 0f, 0.5f).OnComplete(delegate
        {
            Spine2.gameObject.SetActive(value: false);
        });
        // The 0.5 s delay starts the dissolve once the crossfade ends, so the disappearance takes
        // 3.5 s after this point.
        DOTween.To(() => Sprite2.Desintegration, delegate (float x)
        {
            Sprite2.Desintegration = x;
        }, 1f, 3f).SetDelay(0.5f).OnStart(delegate
        {
            MasterAudio.PlaySound("sfx_teleport");
        })
            .OnComplete(delegate
            {
                Spine2.gameObject.SetActive(value: false);
                if (!onMap)
                {
                    LevelInterface.instance.ShowLevelStartMessage();
                }

                gameObject.SetActive(value: false);
                MasterAudio.ChangePlaylistByName("Level");
            });
        yield return null;
    }
}
