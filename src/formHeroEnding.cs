/*
 * Plays the final hero-ending sequence. Show hides all five Spine heroes by zeroing their skeleton
 * alpha and starts the chain. Each later ShowNext call fades in the next hero with its localized
 * story line, and ActiveHero, shared by both methods, records how far the chain has reached. The
 * sixth call runs a fixed timeline of tweens: the heroes fade out in reverse order, the dialog
 * shrinks, three ending texts fade in and out one after another, and the credits level loads at
 * the end.
 */
using TMPro;
using Spine.Unity;
using UnityEngine;
using I2.Loc;
using DG.Tweening;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class formHeroEnding : MonoBehaviour {

    public TextMeshProUGUI label;

    public SkeletonAnimation Hero1, Hero2, Hero3, Hero4, Hero5;

    /// <summary>
    /// Count of heroes shown so far. It is 0 after Show resets it, 1 to 5 while heroes enter, and
    /// above 5 once the outro has started.
    /// </summary>
    public int ActiveHero;

    public TextMeshProUGUI Ending1, Ending2, Ending3;
    public RectTransform Dialog;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must be called before ShowNext so the count starts at 0 and every hero starts invisible.
    /// Only the alpha is zeroed here; the hero objects are activated later, one per call.
    /// </summary>
    public void Show()
    {
        ActiveHero = 0;
        Hero1.Skeleton.A = 0;
        Hero2.Skeleton.A = 0;
        Hero3.Skeleton.A = 0;
        Hero4.Skeleton.A = 0;
        Hero5.Skeleton.A = 0;
        ShowNext();
    }

    public void ShowNext()
    {
        ActiveHero++;
        // Calls 1 to 5 bring in one hero each, and any call after the fifth goes to the outro
        // branch.
        if (ActiveHero <= 5)
        {
            MasterAudio.PlaySound("sfx_teleport");
            switch (ActiveHero)
            {
                case 1:
                    Hero1.gameObject.SetActive(true);
                    // Each translated story term passes through FixPlayerNameGender, and its
                    // result is what the label shows.
                    label.text = Main.main.FixPlayerNameGender(LocalizationManager.GetTermTranslation("game_end_2"));
                    // Fades the skeleton alpha from its current value, which is 0 after Show, to
                    // fully visible over half a second.
                    DOTween.To(() => Hero1.Skeleton.A, x => Hero1.Skeleton.A = x, 1, 0.5f);
                    break;
                case 2:
                    Hero2.gameObject.SetActive(true);
                    label.text = Main.main.FixPlayerNameGender(LocalizationManager.GetTermTranslation("game_end_3"));
                    DOTween.To(() => Hero2.Skeleton.A, x => Hero2.Skeleton.A = x, 1, 0.5f);
                    break;
                case 3:
                    Hero3.gameObject.SetActive(true);
                    label.text = Main.main.FixPlayerNameGender(LocalizationManager.GetTermTranslation("game_end_4"));
                    DOTween.To(() => Hero3.Skeleton.A, x => Hero3.Skeleton.A = x, 1, 0.5f);
                    break;
                case 4:
                    Hero4.gameObject.SetActive(true);
                    label.text = Main.main.FixPlayerNameGender(LocalizationManager.GetTermTranslation("game_end_5"));
                    DOTween.To(() => Hero4.Skeleton.A, x => Hero4.Skeleton.A = x, 1, 0.5f);
                    break;
                case 5:
                    Hero5.gameObject.SetActive(true);
                    label.text = Main.main.FixPlayerNameGender(LocalizationManager.GetTermTranslation("game_end_6"));
                    DOTween.To(() => Hero5.Skeleton.A, x => Hero5.Skeleton.A = x, 1, 0.5f);
                    break;
            }
            // The dialog opens only on the first hero. Later calls just change the label and add
            // heroes to the dialog that is already open.
            if (ActiveHero == 1) Dialogs.ShowDialog(gameObject);
        }
        else
        {
            // Turns off this object's Button so clicks can't start the outro again while its
            // tweens run.
            GetComponent<Button>().interactable = false;

            Hero1.AnimationName = "Win";
            Hero2.AnimationName = "Win";
            Hero3.AnimationName = "Win";
            Hero4.AnimationName = "Win";
            Hero5.AnimationName = "Win";

            // Fade-outs are staggered 0.2 s apart in reverse order: Hero5 starts at 1.2 s and
            // Hero1 at 2.0 s, so the last fade ends at 2.5 s. Each fade-out plays the teleport
            // sound as it starts.
            DOTween.To(() => Hero5.Skeleton.A, x => Hero5.Skeleton.A = x, 0, 0.5f).SetDelay(1.2f).OnStart(() =>
            {
                MasterAudio.PlaySound("sfx_teleport");
            });
            DOTween.To(() => Hero4.Skeleton.A, x => Hero4.Skeleton.A = x, 0, 0.5f).SetDelay(1.4f).OnStart(() =>
            {
                MasterAudio.PlaySound("sfx_teleport");
            });
            DOTween.To(() => Hero3.Skeleton.A, x => Hero3.Skeleton.A = x, 0, 0.5f).SetDelay(1.6f).OnStart(() =>
            {
                MasterAudio.PlaySound("sfx_teleport");
            });
            DOTween.To(() => Hero2.Skeleton.A, x => Hero2.Skeleton.A = x, 0, 0.5f).SetDelay(1.8f).OnStart(() =>
            {
                MasterAudio.PlaySound("sfx_teleport");
            });
            DOTween.To(() => Hero1.Skeleton.A, x => Hero1.Skeleton.A = x, 0, 0.5f).SetDelay(2.0f).OnComplete(()=>
            {
                // Everything in this callback runs after Hero1 is gone, so the ending delays below
                // count from that 2.5 s mark.
                Dialog.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
                // The texts are made transparent before they are activated so they don't flash at
                // full opacity.
                Ending1.color = new Color(Ending1.color.r, Ending1.color.g, Ending1.color.b, 0);
                Ending2.color = new Color(Ending2.color.r, Ending2.color.g, Ending2.color.b, 0);
                Ending3.color = new Color(Ending3.color.r, Ending3.color.g, Ending3.color.b, 0);

                Ending1.gameObject.SetActive(true);
                Ending2.gameObject.SetActive(true);
                Ending3.gameObject.SetActive(true);

                // From here Ending1 shows from 0 to 5 s, Ending2 from 5 to 10.5 s and Ending3 from
                // 10.5 to 15.5 s. Each fade-out waits out its delay, and by then the fade-in on
                // the same text has already finished.
                Ending1.DOFade(1, 0.5f).OnStart(() =>
                {
                    MasterAudio.PlaySound("sfx_teleport");
                });
                Ending1.DOFade(0, 0.5f).SetDelay(4.5f);

                Ending2.DOFade(1, 0.5f).OnStart(() =>
                {
                    MasterAudio.PlaySound("sfx_teleport");
                }).SetDelay(5);
                Ending2.DOFade(0, 0.5f).SetDelay(10f);

                Ending3.DOFade(1, 0.5f).OnStart(() =>
                {
                    MasterAudio.PlaySound("sfx_teleport");
                }).SetDelay(10.5f);
                // The credits load only once the last text has fully faded, about 15.5 s after the
                // heroes vanish.
                Ending3.DOFade(0, 0.5f).SetDelay(15).OnComplete(() =>
                {
                    LoadingScreen.LoadLevel("credits");
                });
            }).OnStart(() =>
            {
                MasterAudio.PlaySound("sfx_teleport");
            });
        }
    }

}
