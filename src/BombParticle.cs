/*
 * Flies to a token and hits it. Play tweens the particle to the token over 0.5 s after a delay,
 * and then Explode runs. A plain token with an empty PresoPattern is scored for 30 and removed
 * through KillMatch. For other tokens it first tries to break what is on AnexadoEm; if nothing
 * breaks, it calls Mata(1) on the token. Update returns the particle to the pool once it has
 * exploded and all its particles are gone.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class BombParticle : MonoBehaviour
{
    public Token Token;

    public ParticleSystem ParticleSystem;

    public bool Dead;

    // Use this for initialization
    private void Start()
    {
        ParticleSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Waiting for the particle count to reach zero lets the explosion finish on screen before
        // the pool takes the object back.
        if (Dead && ParticleSystem.particleCount <= 0)
        {
            PoolManager.Pools["BoardItems"].Despawn(transform);
        }
    }

    internal void Play(Token _token, float Delay)
    {
        Dead = false;
        Token = _token;
        transform.DOMove(Token.transform.position, 0.5f).SetEase(Ease.InSine).SetDelay(Delay).OnComplete(() => Explode());
    }

    private void Explode()
    {
        Dead = true;

        if (Token)
        {
            if (Token.Info.TipoToken == TipoToken.Token && Token.PresoPattern == "")
            {
                ScoreEffect.Spawn(30, Token.transform.position, 1f, 1f);
                Token.Blocked = false;
                Token.KillMatch();
            }
            else if (Token.AnexadoEm != null && !Token.AnexadoEm.QuebraSeTiverAlgo(Token, false, false, true))
            {
                Token.Blocked = false;
                Token.Mata(1);
                DarkTonic.MasterAudio.MasterAudio.PlaySound("sfx_fireburn");
            }
        }
        Token.Blocked = false;
    }
}
