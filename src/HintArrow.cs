/*
 * Arrow over a token that shows the player a possible swap. Show places it on the token, turns it
 * toward the neighbour to swap with and makes it bob that way; Hide removes it (any token leaving
 * the board hides it). It starts hidden.
 */
using DG.Tweening;
using UnityEngine;

public class HintArrow : MonoBehaviour
{
    public static HintArrow instance;

    void Awake()
    {
        instance = this;
        Hide();
    }

    public void Show(HintArrowDirection direction, Vector3 position)
    {
        transform.DOKill();

        Vector3 step = Vector3.right;
        float angle = 0f;
        switch (direction)
        {
            case HintArrowDirection.Left:
                step = Vector3.left;
                angle = 180f;
                break;
            case HintArrowDirection.Up:
                step = Vector3.up;
                angle = 90f;
                break;
            case HintArrowDirection.Down:
                step = Vector3.down;
                angle = 270f;
                break;
        }

        transform.position = position;
        transform.eulerAngles = new Vector3(0f, 0f, angle);
        gameObject.SetActive(true);
        transform.DOMove(step * 15f, 0.4f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    public void Hide()
    {
        transform.DOKill();
        gameObject.SetActive(false);
    }
}
