/*
 * Pops in an objective icon after a delay, then counts its quantity label up from x0 to the total
 * in about half a second, with a tick sound each frame. Show must run first: it sets the sprite,
 * the total and a zero scale, and when the scale tween completes it starts the count coroutine,
 * which OnDisable stops by name.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveCompleted : MonoBehaviour
{
    public Image spriteObjective;
    public TextMeshProUGUI labelQtde;

    public int Total;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show(Sprite _sprite, float _delay, int _total, int _gold)
    {
        spriteObjective.sprite = _sprite;
        spriteObjective.gameObject.transform.localScale = Vector3.zero;
        this.gameObject.SetActive(true);
        spriteObjective.transform.DOScale(Vector3.one * 0.85f, 0.2f).SetDelay(_delay).SetEase(Ease.InOutBack).OnComplete(Magic);
        Total = _total;
        labelQtde.text = " x0";
    }

    private void Magic()
    {
        // The count starts only if the object is still active when the 0.85-scale pop-in finishes.
        if (this.gameObject.activeSelf)
        {
            StartCoroutine("Count");
        }
    }

    public void OnDisable()
    {
        StopCoroutine("Count");
    }

    public System.Collections.IEnumerator Count()
    {
        float Value = 0;
        while (Value < 1)
        {
            // At a rate of 2 per second the count reaches Total in about 0.5 s. For example, with
            // Total 7 and Value 0.5 the label shows x3 after truncation, and the clamp makes the
            // last frame show exactly x7.
            Value = Mathf.Clamp(Value + (Time.deltaTime * 2), 0, 1);
            labelQtde.text = " x" + ((int)(Total * Value));
            MasterAudio.PlaySound("sfx-results-number-increase");
            yield return (null);
        }
    }

    public void Hide()
    {
        this.gameObject.transform.localScale = Vector3.zero;
    }
}
