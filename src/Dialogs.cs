/*
 * Stack of open modal dialogs. ShowDialog puts a dialog on the stack at once and shows it after the
 * delay, sliding it into its place over its faded-in backdrop; CloseDialog takes it off, hides it
 * and fades the backdrop out. The top of Modals is the dialog Escape and Return act on.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public static class Dialogs
{
    static readonly List<Dialog> modals = new List<Dialog>();

    // A dialog destroyed with its scene (a scene loaded without CloseModals) is off the stack.
    public static List<Dialog> Modals
    {
        get { modals.RemoveAll(d => !d); return modals; }
    }

    public static void ShowDialog(Dialog dialog, float delay = 0f, ShowDialogEffect ShowDialogEffect = ShowDialogEffect.Move)
    {
        if (!Modals.Contains(dialog))
            Modals.Add(dialog);

        if (delay > 0f)
            DOVirtual.DelayedCall(delay, () => Open(dialog, ShowDialogEffect));
        else
            Open(dialog, ShowDialogEffect);
    }

    public static void ShowDialog(GameObject dialog)
    {
        ShowDialog(dialog.GetComponent<Dialog>());
    }

    static void Open(Dialog dialog, ShowDialogEffect effect)
    {
        // A dialog closed while it waited for its delay stays closed.
        if (!Modals.Contains(dialog))
            return;

        if (dialog.BlackCanvasGroup)
        {
            DOTween.Kill(dialog.BlackCanvasGroup);
            dialog.BlackCanvasGroup.gameObject.SetActive(true);
            dialog.BlackCanvasGroup.alpha = 0f;
            dialog.BlackCanvasGroup.DOFade(1f, 0.3f);
        }

        dialog.gameObject.SetActive(true);

        if (effect == ShowDialogEffect.Move)
        {
            // Finishing any running slide first keeps the dialog's place from drifting when it is
            // shown again.
            dialog.transform.DOKill(true);
            Vector3 place = dialog.transform.localPosition;
            dialog.transform.localPosition = place + new Vector3(0f, -60f, 0f);
            dialog.transform.DOLocalMove(place, 0.3f).SetEase(Ease.OutBack);
        }
    }

    public static void CloseDialog(Dialog dialog)
    {
        Modals.Remove(dialog);
        dialog.transform.DOKill(true);
        dialog.gameObject.SetActive(false);

        if (dialog.BlackCanvasGroup)
        {
            CanvasGroup black = dialog.BlackCanvasGroup;
            DOTween.Kill(black);
            black.DOFade(0f, 0.3f).OnComplete(() => black.gameObject.SetActive(false));
        }
    }

    public static void CloseDialog(GameObject dialog)
    {
        CloseDialog(dialog.GetComponent<Dialog>());
    }

    public static void CloseModals()
    {
        foreach (Dialog dialog in Modals.ToArray())
            CloseDialog(dialog);
    }
}
