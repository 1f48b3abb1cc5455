/*
 * Plays a bottle-opening effect each time the object leaves the pool: the cap pops up, then flies
 * and spins to a random side while fading, the full bottle cross-fades to an empty one, and the
 * object shrinks away and despawns itself.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class BottleOpen : MonoBehaviour {

    public SpriteRenderer Bottle;
    public SpriteRenderer Empty;
    public SpriteRenderer Tampa;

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
        // Every visual is reset because a pooled instance keeps the colours, positions,
        // rotations and the zero scale left by its last run.
        MasterAudio.PlaySound("sfx-openbottle");
        transform.localScale = Vector3.one;
        Bottle.color = Color.white;
        Empty.gameObject.SetActive(true);
        Empty.color = new Color(1, 1, 1, 0);
        Tampa.color = Color.white;
        Tampa.transform.localEulerAngles = Vector3.zero;
        Tampa.transform.localPosition = new Vector3(-3,27,-2);
        Tampa.transform.DOLocalMoveY(40, 0.2f).SetRelative().SetEase(Ease.InSine);
        // A coin flip picks the side, giving -200..-101 or 100..199, never near zero, so the cap
        // always leaves sideways.
        float OffsetX = Random.Range(0, 100) < 50 ? Random.Range(-200, -100) : Random.Range(100,200);
        Tampa.transform.DOLocalMove(new Vector3(OffsetX, -200,-2), 1f).SetRelative().SetDelay(0.2f).SetEase(Ease.InSine);
        
        if (OffsetX < 0)
        {
            Tampa.transform.DOLocalRotate(new Vector3(0,0,-180), 1f, RotateMode.FastBeyond360).SetDelay(0.2f);
        } else
        {
            Tampa.transform.DOLocalRotate(new Vector3(0, 0, 180), 1f, RotateMode.FastBeyond360).SetDelay(0.2f);
        }

        Tampa.DOFade(0, 1f).SetDelay(0.2f);
        Empty.DOFade(1, 0.5f);
        Bottle.DOFade(0, 0.5f);
        Empty.DOFade(0, 0.5f).SetDelay(0.5f);
        // Starts at 0.7 s and ends at 1.0 s, together with the empty bottle's fade-out.
        transform.DOScale(Vector3.zero, 0.3f).SetDelay(0.7f).SetEase(Ease.InBack).OnComplete(() => {
            PoolManager.Pools["BoardItems"].Despawn(transform);
        });
    }
}
