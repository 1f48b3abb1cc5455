/*
 * Spark of the Staff tool: it flies from the tool to a blocked target token, then frees the token,
 * scores 30 and clears it as a match, and goes back to the pool.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class StaffMagic : MonoBehaviour
{
    public void Play(Token token)
    {
        // The spark starts at the tool in the interface camera's space, so it flies to the token's
        // position in that space.
        transform.DOMove(token.CameraInterfacePosition(), 0.5f).SetEase(Ease.InSine).OnComplete(() =>
        {
            token.Blocked = false;
            ScoreEffect.Spawn(30, token.transform.position, 1f, 1f);
            token.KillMatch();
            MasterAudio.PlaySound("sfx-token-match");
            PoolManager.Pools["BoardItems"].Despawn(transform);
        });
    }
}
