/*
 * Shows a "+N" label beside a token sprite that drifts down, pops in, fades and returns to the
 * pool. Spawn takes an instance, starts the animation, raises the label's sorting order to 10 and
 * sets the sprite by name through Board.board.getTokenSprite.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExtraTokenBonus : MonoBehaviour {

    public TextMeshPro label;
    public SpriteRenderer Sprite;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSpawned()
    {
        label.color = new Color(label.color.r, label.color.g, label.color.b, 1);
    }

    public static void Spawn(int _qtde, Vector3 _position, string spriteName)
    {
        ExtraTokenBonus bonus = PoolManager.Pools["BoardItems"].Spawn("prefab_tokenbonus", _position, Quaternion.identity).GetComponent<ExtraTokenBonus>();
        bonus.Animate(_qtde);
        bonus.label.gameObject.GetComponent<Renderer>().sortingOrder = 10;
        bonus.Sprite.sprite = Board.board.getTokenSprite(spriteName);
    }

    void Animate(int qtde)
    {
        label.text = "+" + qtde;
        label.transform.localScale = new Vector3(0, 0, 1);
        label.color = new Color(label.color.r, label.color.g, label.color.b, 1);
        Sprite.color = Color.white;

        // Timeline: the 4 s drift ends with despawn; the label grows from zero to double size
        // during 0.5–1 s; label and sprite fade during 2.7–3.5 s, before the drift ends.
        transform.DOLocalMoveY(-50, 4).SetRelative().OnComplete(() => {
            Some();
        });
        label.transform.DOScale(Vector3.one * 2, 0.5f).SetEase(Ease.OutBounce).SetDelay(0.5f);

        DOTween.ToAlpha(() => label.color, x => label.color = x, 0, 0.8f).SetDelay(2.7f);
        DOTween.ToAlpha(() => Sprite.color, x => Sprite.color = x, 0, 0.8f).SetDelay(2.7f);

    }

    void Some()
    {

        PoolManager.Pools["BoardItems"].Despawn(transform);
    }
}
