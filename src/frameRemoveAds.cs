/*
 * Slides a remove-ads banner in and out. Show switches it on at y 936 and moves it 200 units down.
 * Close moves it 200 units up, then switches it off. RemoveAds opens the purchase dialog.
 */
using UnityEngine;
using DG.Tweening;

public class frameRemoveAds : MonoBehaviour
{
    public void Close()
    {
        transform.DOLocalMoveY(200, 2).SetRelative().SetEase(Ease.InBack).OnComplete(() =>
      {
          gameObject.SetActive(false);
      });

    }

    public void Show()
    {
        gameObject.SetActive(true);
        transform.localPosition = new Vector3(0, 936, 0);
        transform.DOLocalMoveY(-200, 2).SetRelative().SetEase(Ease.OutBack);
    }

    public void RemoveAds()
    {
        Dialogs.ShowDialog(Main.main.formRemoveAds.gameObject);
    }
}
