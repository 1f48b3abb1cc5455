/*
 * A power-up blast that travels in a straight line and clears tokens its collider touches. Play
 * turns it toward the chosen direction and moves it 1900 units over 3 s; OnTriggerEnter handles
 * each token hit.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public enum  ExplodePowerUp2Direction
{
    Up, Down, Left, Right
}

public class ExplodePowerUp2 : MonoBehaviour {

    public Token LastToken;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play(ExplodePowerUp2Direction Direction, Ease Easing = Ease.InSine)
    {
        LastToken = null;
        switch (Direction)
        {
            case ExplodePowerUp2Direction.Up:
                transform.localEulerAngles = new Vector3(0,0,270);
                transform.DOLocalMoveY(1900, 3f).SetEase(Easing).SetRelative();
                break;
            case ExplodePowerUp2Direction.Down:
                transform.localEulerAngles = new Vector3(0, 0, 90);
                transform.DOLocalMoveY(-1900, 3f).SetEase(Easing).SetRelative();
                break;
            case ExplodePowerUp2Direction.Left:
                transform.localEulerAngles = new Vector3(0, 0, 0);
                transform.DOLocalMoveX(-1900, 3f).SetEase(Easing).SetRelative();
                break;
            case ExplodePowerUp2Direction.Right:
                transform.localEulerAngles = new Vector3(0, 0, 180);
                transform.DOLocalMoveX(1900, 3f).SetEase(Easing).SetRelative();
                break;
        }

        

        // The 5 s despawn delay outlasts the 3 s move, so the blast finishes its travel before
        // returning to the pool.
        PoolManager.Pools["BoardItems"].Despawn(transform, 5);
    }

    void OnTriggerEnter(Collider other)
    {

        Token t = other.GetComponent<Token>();
        // LastToken skips only a repeat hit from the same token in a row; a token hit again after
        // a different one is handled again.
        if (t != null && LastToken != t)
        {
            LastToken = t;
            // Plain tokens with an empty PresoPattern score 30 and clear as a match; others with
            // an AnexadoEm clear via Mata only if QuebraSeTiverAlgo returns false; the rest are
            // left as they are.
            if (t.Info.TipoToken == TipoToken.Token && t.PresoPattern == "")
            {
                t.Blocked = false;
                ScoreEffect.Spawn(30, t.transform.position, 1f, 1f);
                t.KillMatch();
                return;
            }
            else if (t.AnexadoEm != null && !t.AnexadoEm.QuebraSeTiverAlgo(t, false, false, true))
            {
                t.Blocked = false;
                t.Mata(1, true);
            }
        }
    }
}
