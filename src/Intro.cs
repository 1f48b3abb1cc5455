/*
 * Plays the opening cutscene as one timed coroutine, then fades to black and loads the "map"
 * level. Start hides the captions, the second picture and the heroes, starts the fog drift and
 * launches PlayIntro. PlayIntro steps through fixed waits and, at each step, starts sounds,
 * caption reveals and tweens, ending with a call to Complete. Skip, called from the skip button,
 * loads the map at once instead. Both disable the button's collider first, and OnDisable kills
 * every DOTween tween so none keeps running on this cutscene's objects once it goes away.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using DG.Tweening;
using DarkTonic.MasterAudio;
using DigitalRuby.ThunderAndLightning;
using Thinksquirrel.CShake;
using TMPro;
using UnityEngine;

public class Intro : MonoBehaviour
{

    public GameObject Fog1;
    public GameObject Fog2;

    public GameObject Fog3;
    
    public GameObject Intro1;
    
    public SpriteRenderer Intro2;

    public GameObject Chain1;

    public GameObject Chain2;
    
    public GameObject Chain1Particle;

    public GameObject Chain2Particle;
    
    public TextMeshPro intro1_1;
    
    public TextMeshPro intro1_2;

    public TextMeshPro intro1_3;
    
    public TextMeshPro intro2_1;
    
    public TextMeshPro intro2_2;
    
    public TextMeshPro intro2_3;
    
    public SkeletonAnimation Spine;
    
    public SkeletonAnimation Spine2;
    
    public _2dxFX_DesintegrationFX Sprite2;

    public LightningBoltShapeSphereScript Light;
    
    public CameraShake CameraShake;
    
    public SkeletonAnimation Knight;
    
    public SkeletonAnimation Hero2;
    
    public SkeletonAnimation Hero3;
    
    public SkeletonAnimation Hero4;
    
    public SkeletonAnimation Hero5;
    
    public List<ParticleSystem> FireList = new List<ParticleSystem>();
    
    public SpriteRenderer Black;
    
    public GameObject btSkip;
    /// <summary>
    /// Runs before PlayIntro's first step, and the coroutine later switches on each object hidden
    /// here. Light.Radius starts at 0 so the later radius tweens grow the lightning from nothing.
    /// </summary>
    private void Start()
    {
        Intro2.gameObject.SetActive(false);
        intro1_1.gameObject.SetActive(false);
        intro1_2.gameObject.SetActive(false);
        intro1_3.gameObject.SetActive(false);
        
        Spine.AnimationName = "Intro1_Anime1";
        // Each fog layer heads for x = -2000 over a different duration (80, 100 and 120 s), so the
        // three layers drift at different speeds.
        Fog1.transform.DOMoveX(-2000f, 80f);
        Fog2.transform.DOMoveX(-2000f, 100f);
        Fog3.transform.DOMoveX(-2000f, 120f);

        Light.Radius = 0;
        
        Knight.gameObject.SetActive(false);
        Hero2.gameObject.SetActive(false);
        Hero3.gameObject.SetActive(false);
        Hero4.gameObject.SetActive(false);
        Hero5.gameObject.SetActive(false);
        
        // Pushes the skip button 500 units along X. PlayIntro slides it back by a relative -500
        // once the 4 s opening fade ends, so it only comes into place then.
        btSkip.transform.Translate(500, 0, 0);
        StartCoroutine(PlayIntro());
        Main.main.FadeOutBlack();
    }

    private void OnDisable()
    {
        // KillAll also drops pending OnComplete callbacks, such as Complete's map load, so none of
        // them runs against this cutscene's objects after it is disabled.
        DOTween.KillAll();
    }

    private IEnumerator PlayIntro()
    {
        yield return new WaitForSeconds(0.02f);

        MasterAudio.PlaySound("sfx_wind");
        MasterAudio.FadeSoundGroupToVolume("sfx_wind", 1, 1);
        
        Black.gameObject.SetActive(true);
        Black.color = new Color(0, 0, 0, 1);
        // Fades the black overlay from alpha 1 to 0 over 4 s and hides it when done. The 4 s wait
        // below matches this, so narration starts only once the screen is clear.
        DOTween.ToAlpha(()=> Black.color, x=> Black.color = x, 0f, 4f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Black.gameObject.SetActive(false);
        });
        yield return new WaitForSeconds(4f);
        btSkip.transform.DOLocalMoveX(-500f,1f).SetEase(Ease.OutBack).SetRelative(true);

        intro1_1.gameObject.SetActive(true);
        MasterAudio.PlaySound("intro1");
        intro1_1.maxVisibleCharacters = 0;
        // Reveals the caption letter by letter: maxVisibleCharacters rises linearly from 0 to the
        // text length over 10 s. Every later caption uses the same pattern with its own duration.
        intro1_1.DOMaxVisibleCharacters(intro1_1.text.Length, 10f).SetEase(Ease.Linear);

        Intro1.transform.DOScale(Vector3.one, 10f).SetEase(Ease.InOutSine);
        Intro1.transform.DOLocalMove(Vector3.zero, 10f).SetEase(Ease.InOutSine);
        // The 15 s wait leaves 5 s after the 10 s reveal and zoom finish before the next caption
        // replaces this one.
        yield return new WaitForSeconds(15f);
        intro1_1.gameObject.SetActive(false);
        intro1_2.gameObject.SetActive(true);
        
        MasterAudio.PlaySound("intro2");
        intro1_2.maxVisibleCharacters = 0;
        intro1_2.DOMaxVisibleCharacters(intro1_2.text.Length, 5f).SetEase(Ease.Linear);
        
        MasterAudio.PlaySound("sfx_thunder");
        Spine.AnimationName = "Intro1_Anime2";
        
        // Grows the lightning radius from 0 to 4 over 6 s. That tween has ended within the 9 s
        // wait, so the later tween to 7 starts from 4.
        DOTween.To(()=>Light.Radius, x=>Light.Radius = x, 4, 6);

        MasterAudio.PlaySound("sfx_thunderbig");
        CameraShake.ShakeAll();
        
        yield return new WaitForSeconds(9f);
        
        MasterAudio.PlaySound("sfx_chain_break");
        MasterAudio.PlaySound("sfx_thunderbig");
        // Radius, Generations and ChaosFactor all tween over 20 s, so the lightning keeps
        // intensifying through the thunder sequence that follows.
        DOTween.To(()=>Light.Radius, x=>Light.Radius = x, 7, 20);
        
        DOTween.To(()=>Light.Generations, x=>Light.Generations = x, 5, 20);
        DOTween.To(()=>Light.ChaosFactor, x=>Light.ChaosFactor = x, 0.4f, 20);
        
        Chain1.gameObject.SetActive(false);
        Chain2.gameObject.SetActive(false);
        Chain1Particle.gameObject.SetActive(true);
        Chain2Particle.gameObject.SetActive(true);
        
        intro1_2.gameObject.SetActive(false);
        intro1_3.gameObject.SetActive(true);
        MasterAudio.PlaySound("intro3");
        intro1_3.maxVisibleCharacters = 0;
        intro1_3.DOMaxVisibleCharacters(intro1_3.text.Length, 7f).SetEase(Ease.Linear);
        
        Spine.AnimationName = "Intro1_Anime3";
        
        // The fourth argument delays this thunder by 5 s, so it sounds at the end of the 5 s wait,
        // together with the next thunder_intense_6 call.
        MasterAudio.PlaySound("thunder_intense_6", 1f, null, 5f);
        CameraShake.ShakeAll();
        yield return new WaitForSeconds(5f);
        
        MasterAudio.PlaySound("thunder_intense_6");
        yield return new WaitForSeconds(2f);
        MasterAudio.PlaySound("sfx_thunder");
        yield return new WaitForSeconds(3f);
        
        MasterAudio.PlaySound("thunder_intense_6");
        yield return new WaitForSeconds(2f);
        MasterAudio.PlaySound("sfx_thunder");
        yield return new WaitForSeconds(3f);
        
        MasterAudio.PlaySound("thunder_intense_6");
        CameraShake.ShakeAll();
        
        yield return new WaitForSeconds(1f);
        
        CameraShake.ShakeAll();
        MasterAudio.PlaySound("sfx_thunder");
        MasterAudio.PlaySound("sfx_evil");
        
        // A quick 0.7 s push-in to 2.2x scale toward (0, -178, 24). It starts from the scale of 1
        // and the origin that the earlier 10 s zoom settled on.
        Intro1.transform.DOScale(Vector3.one * 2.2f, 0.7f).SetEase(Ease.OutSine);
        Intro1.transform.DOLocalMove(new Vector3(0, -178, 24f), 0.7f).SetEase(Ease.OutSine);
        
        yield return new WaitForSeconds(4f);
        
        intro1_3.gameObject.SetActive(false);
        Intro2.gameObject.SetActive(true);
        // Alpha is set to 0 before the 1 s fade-in, so the second picture does not show at full
        // opacity for a frame.
        Intro2.color = new Color(1,1,1,0);
        Intro2.DOFade(1, 1f);

        Intro1.gameObject.SetActive(false);
        
        MasterAudio.FadeSoundGroupToVolume("sfx_wind", 0, 2);
        yield return new WaitForSeconds(1.1f);

        Sprite2.gameObject.SetActive(true);
        MasterAudio.PlaySound("sfx_teleport");
        // Sprite2 dissolves in as Desintegration goes to 0 and Seed to 0.97 over 3 s. When the
        // Seed tween completes, the sprite is swapped for Spine2, which plays Intro2_Anime1 once
        // and then loops the queued Intro2_Anime2.
        DOTween.To(()=>Sprite2.Desintegration, x=>Sprite2.Desintegration = x, 0, 3);
        DOTween.To(()=>Sprite2.Seed, x=>Sprite2.Seed = x, 0.97f, 3f).OnComplete(() =>
        {
            Sprite2.gameObject.SetActive(false);
            Spine2.gameObject.SetActive(true);
            Spine2.state.SetAnimation(0, "Intro2_Anime1", false);
            Spine2.state.AddAnimation(0, "Intro2_Anime2", true, 0);
        });
        
        intro2_1.gameObject.SetActive(true);
        // The 2 s sound delay matches SetDelay(2) on the reveal below, so narration and text start
        // together.
        MasterAudio.PlaySound("intro4", 1.0f, null, 2);
        intro2_1.maxVisibleCharacters = 0;
        intro2_1.DOMaxVisibleCharacters(intro2_1.text.Length, 5f).SetEase(Ease.Linear).SetDelay(2);
        
        yield return new WaitForSeconds(4f);
        MasterAudio.PlaySound("sfx_fireplace");
        MasterAudio.PlaySound("sfx_flame");
        // Lights the fires from the last list entry to the first, 0.4 s apart. Five fires take 2
        // s, and an empty list moves straight on.
        for (int i = FireList.Count-1; i >=0 ; i--)
        {
            var fire = FireList[i];
            fire.gameObject.SetActive(true);
            fire.Play();
            yield return new WaitForSeconds(0.4f);
        }
        
        //zoom in pic 2
        Intro2.transform.DOScale(Vector3.one * 1.5f, 9f);
        // While the 9 s scale tween runs, the picture reaches (120, 200) in 4.5 s and holds for 1
        // s. From 5.5 s it eases to (-40, 200), ending at 10 s. The 4 s and 6 s waits below add up
        // to those 10 s, so the zoom-out starts as the pan ends.
        Intro2.transform.DOLocalMove(new Vector3(120, 200, 0f), 4.5f);
        
        Intro2.transform.DOLocalMove(new Vector3(-40, 200, 0f), 4.5f).SetEase(Ease.InOutSine).SetDelay(5.5f);
        
        yield return new WaitForSeconds(3f);
        yield return new WaitForSeconds(1f);
        
        intro2_1.gameObject.SetActive(false);
        intro2_2.gameObject.SetActive(true);
        
        MasterAudio.PlaySound("intro5");
        intro2_2.maxVisibleCharacters = 0;
        intro2_2.DOMaxVisibleCharacters(intro2_2.text.Length, 5f).SetEase(Ease.Linear);
        
        yield return new WaitForSeconds(6f);
        //zoom out pic 2
        Intro2.transform.DOScale(Vector3.one, 1f);
        Intro2.transform.DOLocalMove(new Vector3(0, 110, 0), 1f);
        
        // Brings Sprite2 back at alpha 0 and fades it in over 0.5 s while Spine2 fades out over
        // the same 0.5 s. This crossfades the skeleton back into the sprite, which then
        // disintegrates again (Desintegration to 1 over 3 s).
        Sprite2.gameObject.SetActive(true);
        Sprite2._Alpha = 0;
        DOTween.To(()=>Sprite2._Alpha, x=> Sprite2._Alpha = x, 1f, 0.5f);
        
        DOTween.To(()=>Spine2.Skeleton.A, x=>Spine2.Skeleton.A = x, 0, 0.5f).OnComplete(() =>
        {
            Spine2.gameObject.SetActive(false);
        });
        
        
        yield return new WaitForSeconds(0.5f);
        MasterAudio.PlaySound("sfx_teleport");
        DOTween.To(()=>Sprite2.Desintegration, x=>Sprite2.Desintegration = x, 1f, 3);
        
        yield return new WaitForSeconds(1f);

        
        intro2_2.gameObject.SetActive(false);
        intro2_3.gameObject.SetActive(true);
        MasterAudio.PlaySound("intro6");
        intro2_3.maxVisibleCharacters = 0;
        intro2_3.DOMaxVisibleCharacters(intro2_3.text.Length,10f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(1f);
        
        //dispel fire
        MasterAudio.FadeSoundGroupToVolume("sfx_flame", 0, 3);
        // Stop lets each fire's particles die out, while the flame and fireplace sounds fade over
        // 3 s and 2 s.
        for (int i = FireList.Count-1; i >=0 ; i--)
        {
            FireList[i].Stop();
        }
        MasterAudio.FadeSoundGroupToVolume("sfx_fireplace", 0, 2);
        yield return new WaitForSeconds(2f);
        
        // Each hero skeleton is made fully transparent before it is activated, so it fades in from
        // alpha 0 instead of appearing at once.
        Knight.Skeleton.A = 0;
        Knight.gameObject.SetActive(true);
        Hero2.Skeleton.A = 0;
        Hero2.gameObject.SetActive(true);
        Hero3.Skeleton.A = 0;
        Hero3.gameObject.SetActive(true);
        Hero4.Skeleton.A = 0;
        Hero4.gameObject.SetActive(true);
        Hero5.Skeleton.A = 0;
        Hero5.gameObject.SetActive(true);
        
        MasterAudio.PlaySound("sfx_teleport");
        // Teleport sounds are delayed by 0 to 4 s to match the hero fades below, which start 1 s
        // apart and each last 2 s.
        MasterAudio.PlaySound("sfx_teleport", 1f, null, 1);
        MasterAudio.PlaySound("sfx_teleport", 1f, null, 2);
        MasterAudio.PlaySound("sfx_teleport", 1f, null, 3);
        MasterAudio.PlaySound("sfx_teleport", 1f, null, 4);
        
        DOTween.To(()=>Knight.Skeleton.A, x=>Knight.Skeleton.A = x, 1f, 2);
        DOTween.To(()=>Hero2.Skeleton.A, x=>Hero2.Skeleton.A = x, 1f, 2).SetDelay(1);
        DOTween.To(()=>Hero3.Skeleton.A, x=>Hero3.Skeleton.A = x, 1f, 2).SetDelay(2);
        DOTween.To(()=>Hero4.Skeleton.A, x=>Hero4.Skeleton.A = x, 1f, 2).SetDelay(3);
        DOTween.To(()=>Hero5.Skeleton.A, x=>Hero5.Skeleton.A = x, 1f, 2).SetDelay(4);
        // The last fade ends at 6 s (a 4 s delay plus 2 s), leaving 4 s with all five heroes
        // visible before Complete.
        yield return new WaitForSeconds(10);
        Complete();
    }

    /// <summary>
    /// Fades the black overlay from alpha 0 to 1 over 3 s and loads the map only in that fade's
    /// OnComplete. The collider is disabled first, so the skip button cannot start a second load
    /// during the fade.
    /// </summary>
    public void Complete()
    {
        btSkip.GetComponent<BoxCollider>().enabled = false;
        Black.gameObject.SetActive(true);
        Black.color = new Color(0, 0, 0, 0);
        DOTween.ToAlpha(()=> Black.color, x=> Black.color = x, 1f, 3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            LoadingScreen.LoadLevel("map");
        });
    }

    /// <summary>
    /// Loads the map at once, without Complete's 3 s fade. The overlay is only activated, at alpha
    /// 0.
    /// </summary>
    public void Skip()
    {
        btSkip.GetComponent<BoxCollider>().enabled = false;
        Black.gameObject.SetActive(true);
        Black.color = new Color(0, 0, 0, 0);
        
        LoadingScreen.LoadLevel("map");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
