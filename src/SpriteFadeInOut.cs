/*
 * Drives a per-frame alpha fade on the object's SpriteRenderer between zero and the alpha it had
 * at Awake, optionally running a one-shot callback when the fade ends. While a fade runs it asks
 * Main to block interface input each frame, and the end of either fade sets that count back to
 * zero. A finished fade-out also deactivates the object (unless its callback started a new fade),
 * which removes it from the static list of enabled instances that FadeOutAll walks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SpriteFadeInOut : MonoBehaviour
{
    public float FadeTime = 1f;
    /// <summary>
    /// Seconds elapsed in the current fade, clamped to FadeTime and reset to zero by FadeIn and
    /// FadeOut.
    /// </summary>
    private float FadeTickCount = 0;

    // chamado quando acabar de fade in ou fade out
    private Action OnFadeIn;
    private Action OnFadeOut;
    
    public SpriteRenderer _spriteNative;
    int status = 0; // 0 nothing, 1 fade in, 2 fade out
    public float MaxAlpha;
    /// <summary>
    /// Filled by OnEnable and emptied by OnDisable, so it holds only currently enabled instances.
    /// </summary>
    public static List<SpriteFadeInOut> SpriteListFadeInOut = new List<SpriteFadeInOut>();

    void Awake()
    {
        _spriteNative = gameObject.GetComponent<SpriteRenderer>();
        // The authored alpha becomes the fade target before the sprite is hidden, so a sprite
        // authored at alpha 0.5 fades between 0 and 0.5, not up to 1.
        MaxAlpha = _spriteNative.color.a; // alpha original
        _spriteNative.color = new Color(_spriteNative.color.r, _spriteNative.color.g, _spriteNative.color.b, 0); // alpha = 0
    }

    void Start()
    {

    }

    void OnEnable()
    {
        SpriteListFadeInOut.Add(this);
    }

    void OnDisable()
    {
        SpriteListFadeInOut.Remove(this);
    }

    void Update()
    {
        if (status != 0)
        {
            // Called on every frame of a fade, not once, so the block is renewed for as long as
            // the fade lasts.
            if (Main.main)
                Main.main.SetBlockedUITickCount(1);
            
            FadeTickCount += Time.deltaTime;

            // se tempo de fade excedeu, tempo = fade time
            if (FadeTickCount > FadeTime)
            {
                // With FadeTime 1 and 1.02 s elapsed the count becomes 1, so the lerp factor is
                // exactly 1 and the end-of-fade checks below pass on this frame.
                FadeTickCount = FadeTime;
            }

            // fade in
            if (status == 1)
            {
                if (_spriteNative)
                {
                    _spriteNative.color = new Color(_spriteNative.color.r, _spriteNative.color.g, _spriteNative.color.b,
                        Mathf.Lerp(0, MaxAlpha, FadeTickCount / FadeTime));
                }

                if (FadeTickCount >= FadeTime)
                {
                    status = 0;

                    if (Main.main)
                        Main.main.BlockedUITickCount = 0;

                    if (OnFadeIn != null)
                    {
                        // Cleared before running so a later FadeIn without a callback does not call
                        // it again, while a callback that the running one sets stays.
                        Action FadeInEnded = OnFadeIn;
                        OnFadeIn = null;
                        FadeInEnded();
                    }
                }
            }

            // fade out
            if (status == 2)
            {
                if (_spriteNative)
                {
                    _spriteNative.color = new Color(_spriteNative.color.r, _spriteNative.color.g, _spriteNative.color.b,
                        Mathf.Lerp(MaxAlpha, 0, FadeTickCount / FadeTime));
                }

                if (FadeTickCount >= FadeTime)
                {
                    status = 0;

                    if (Main.main)
                        Main.main.BlockedUITickCount = 0;

                    if (OnFadeOut != null)
                    {
                        Action FadeOutEnded = OnFadeOut;
                        OnFadeOut = null;
                        FadeOutEnded();
                    }

                    // Deactivating triggers OnDisable, which drops this instance from
                    // SpriteListFadeInOut. A callback that started a new fade keeps it active.
                    if (status == 0)
                        gameObject.SetActive(false); // disable this object
                }
            }

        }

    }

    public void FadeIn()
    {
        gameObject.SetActive(true);

        // reinicia o alfa zero
        if (_spriteNative)
        {
            _spriteNative.color = new Color(_spriteNative.color.r, _spriteNative.color.g, _spriteNative.color.b, 0);
        }

        FadeTickCount = 0;
        status = 1;
    }

    public void FadeOut()
    {
        gameObject.SetActive(true);

        // reinicia o alfa do zero para o maximo alpha
        if (_spriteNative)
        {
            _spriteNative.color = new Color(_spriteNative.color.r, _spriteNative.color.g, _spriteNative.color.b,
               MaxAlpha);
        }

        FadeTickCount = 0;
        status = 2;
    }

    public static void FadeOutAll()
    {
        // FadeOut only starts a fade; removal from the list happens frames later when the object
        // deactivates, so this loop does not change the list while walking it.
        foreach(SpriteFadeInOut _sf in SpriteListFadeInOut)
        {
            _sf.FadeOut();
        }
    }

    // make the sprite fades in and the runs an action
    public void FadeIn(Action onFinished)
    {
        // Set before FadeIn restarts the fade from zero, so a fade already running gets this
        // callback in place of any earlier one.
        OnFadeIn = onFinished;
        FadeIn();
    }

    // make the sprite fades out and the runs an action
    public void FadeOut(Action onFinished)
    {
        OnFadeOut = onFinished;
        FadeOut();
    }
}
