/*
 * A power-up trail flies from one token to another and blasts it. Spawn places the trail 20 units
 * above the origin; Kill blocks the target and curves toward its AnexadoEm; KillToken spawns the
 * explosion, despawns the trail at once and, 0.6 s later, unblocks the target and clears it.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class ExplodePowerUp01Trail : MonoBehaviour {

    public Token TokenDestino;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void Spawn(Token Origem, Token Destino)
    {
        PoolManager.Pools["BoardItems"].Spawn("ExplodePowerUp1Trail", GameUtils.Translate(Origem.transform.position,0,20,0), Quaternion.identity).GetComponent<ExplodePowerUp01Trail>().Kill(Destino);
    }

    void Kill(Token destino)
    {

        TokenDestino = destino;
        // Blocked stays set through the 0.4 s flight and the 0.6 s explosion delay.
        TokenDestino.Blocked = true;


        // The first two points lift the trail 20 units and bring it back before the Catmull-Rom
        // curve heads to the target.
        transform.DOPath(new Vector3[] { GameUtils.Translate(transform.position, 0, 20, 0), GameUtils.Translate(transform.position, 0, 0, 0), TokenDestino.AnexadoEm.transform.position }, 0.4f, PathType.CatmullRom, PathMode.Full3D,10).SetEase(Ease.InSine).OnComplete(KillToken);
    }

    public void KillToken()
    {
        // Kept for the delayed call: the trail goes back to the pool below, and a reuse overwrites the field.
        Token TokenDestino = this.TokenDestino;
        PoolManager.Pools["BoardItems"].Spawn("ExplodePowerUp1", TokenDestino.transform.position, Quaternion.identity);

        DOVirtual.DelayedCall(0.6f, () => {
            TokenDestino. Blocked = false;
            if (TokenDestino.Info.TipoToken == TipoToken.Stone)
            {
                TokenDestino.Blocked = false;
            }

            if (TokenDestino == null)
            {
                return;
            }
            if ((TokenDestino.AnexadoEm == null))
            {
                TokenDestino.Mata(1, true);
                return;
            }
            // Plain tokens score 30 and clear as a match; others clear with Mata only when
            // QuebraSeTiverAlgo returns false.
            if (TokenDestino.Info.TipoToken == TipoToken.Token)
            {
                ScoreEffect.Spawn(30, TokenDestino.transform.position, 1f, 1f);
                TokenDestino.KillMatch();
                return;
            } else if(!TokenDestino.AnexadoEm.QuebraSeTiverAlgo(TokenDestino, false, false, true))
            {
                TokenDestino.Mata(1, true);
            }
        });

        PoolManager.Pools["BoardItems"].Despawn(transform);
    }
}
