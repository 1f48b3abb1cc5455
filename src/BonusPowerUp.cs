/*
 * Turns a board token into a power-up with a short flight. Animate starts the effect 30 units
 * along its own x axis and grows it from zero scale over 0.4 s while it travels to the token over
 * 0.5 s. On arrival it reconfigures the token's Info to SpawnWhat, redraws the token's sprite,
 * sets Blocked to false and returns itself to the pool.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using I2.Loc;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BonusPowerUp : MonoBehaviour
{
    public Token TokenToTurn;

    public TipoToken SpawnWhat;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Animate(Token _token, TipoToken spawn)
    {
        MasterAudio.PlaySound("bonus_powerup");
        TokenToTurn = _token;
        SpawnWhat = spawn;
        transform.Translate(30, 0f, 0f);
        transform.localScale = new Vector3(0f, 0f, 1f);
        transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutSine);
        transform.DOMove(TokenToTurn.transform.position, 0.5f).SetEase(Ease.InOutSine).OnComplete(() =>
                {
                    TokenToTurn.Info.Configure(SpawnWhat);
                    TokenToTurn.tokenSprite.sprite = Board.board.getTokenSprite(TokenToTurn.Info.TokenSprite);
                    TokenToTurn.Blocked = false;
                    PoolManager.Pools["BoardItems"].Despawn(transform);
                });
    }
}
