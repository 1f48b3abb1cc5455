/*
 * Fades the logo in after half a second, fades it out from the fourth second and then loads the
 * main menu; a tap before that exit starts cuts straight to the same fade-out and load.
 */
using DG.Tweening;
using UnityEngine;

public class Splash : MonoBehaviour
{
    public SpriteRenderer Logo;
    public bool Saindo;

    // Start is called before the first frame update
    void Start()
    {
        Logo.color = new Color(1, 1, 1, 0);

        // ENTRADA
        Logo.DOColor(new Color(1, 1, 1, 1), 1f).SetDelay(0.5f);

        // SAIDA
        Logo.DOColor(new Color(1, 1, 1, 0), 1f).SetDelay(4)
            .OnComplete(() =>
            {
                LoadingScreen.LoadLevel("mainmenu");
            })
            .OnStart(() =>
            {
                Saindo = true;
            });
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !Saindo) // Saída forçada ao apertar na tela
        {
            // Stops both scheduled tweens on the logo, so the timed exit cannot also fire and load
            // the menu a second time.
            DOTween.Kill(Logo, false);

            Logo.DOColor(new Color(1, 1, 1, 0), 1f)
                .OnComplete(() =>
                {
                    LoadingScreen.LoadLevel("mainmenu");
                })
                .OnStart(() =>
                {
                    Saindo = true;
                });
        }
    }
}
