/*
 * Shows a hero-unlocked dialog with a localized label, exactly one of five hero objects visible
 * and an arrow that fades in after a delay. When Char is 4 the dialog and arrow are lowered and
 * ShowHelpChain may start a tutorial. On saved level 10 that tutorial moves loaded board tokens
 * onto the UIGlobal layer and runs two looping arrow-chain coroutines hosted on Board.board. Close
 * undoes this: it stops both coroutines, returns the tokens to the Board layer, drops the dialog
 * from Dialogs.Modals and fades out the backdrop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeroUnlocked : MonoBehaviour
{
    public TextMeshProUGUI labelText;

    public GameObject Hero_01;
    public GameObject Hero_02;
    public GameObject Hero_03;
    public GameObject Hero_04;
    public GameObject Hero_05;

    public Image Arrow;

    private Coroutine animateHelp1Routine;
    private Coroutine animateHelp2Routine;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Each hero object is shown only when Char equals its number, so a Char outside 1 to 5 hides
    /// all five while the arrow still appears.
    /// </summary>
    public void Show(string helpTag, int Char)
    {
        labelText.text = I2.Loc.LocalizationManager.GetTermTranslation(helpTag);

       
        Hero_01.gameObject.SetActive(Char == 1);
        Hero_02.gameObject.SetActive(Char == 2);
        Hero_03.gameObject.SetActive(Char == 3);
        Hero_04.gameObject.SetActive(Char == 4);
        Hero_05.gameObject.SetActive(Char == 5);
        Arrow.gameObject.SetActive(true);

        // Alpha is reset to zero on every Show, so the tween always waits 2.5 s and then fades the
        // arrow in over 0.5 s.
        Arrow.color = new Color(1f, 1f, 1f, 0f);
        DOTween.ToAlpha(() => Arrow.color, x => Arrow.color = x, 1f, 0.5f).SetDelay(2.5f);

        if (Char == 4)
        {
            // Only the y of each anchoredPosition changes (-150 for the dialog, -185 for the
            // arrow) and x is kept.
            GetComponent<RectTransform>().anchoredPosition = new Vector3(GetComponent<RectTransform>().anchoredPosition.x, -150);
            ShowHelpChain();

            Arrow.GetComponent<RectTransform>().anchoredPosition = new Vector3(Arrow.GetComponent<RectTransform>().anchoredPosition.x, -185);
        }

        Dialogs.ShowDialog(GetComponent<Dialog>(), 2f);
        
    }

    public void Close()
    {
        
        // The routines run on Board.board, so they must be stopped there; nulling the fields makes
        // a second Close skip this step.
        if (animateHelp1Routine != null)
        {
            Board.board.StopCoroutine(animateHelp1Routine);
            animateHelp1Routine = null;
        }
        if (animateHelp2Routine != null)
        {
            Board.board.StopCoroutine(animateHelp2Routine);
            animateHelp2Routine = null;
        }
        // Puts back every token with NasceuViaLoading set onto the Board layer, whether or not
        // ShowHelpChain moved it.
        foreach (var token in Board.board.TokenList)
        {
            if (token.NasceuViaLoading)
            {
                token.gameObject.layer = LayerMask.NameToLayer("Board");
                foreach (Transform item in token.transform.GetComponentsInChildren<Transform>())
                {
                    item.gameObject.layer = LayerMask.NameToLayer("Board");
                }
            }
        }

        Dialogs.Modals.Remove(GetComponent<Dialog>());
        // Completing this 0.1 s arrow tween is what deactivates the whole dialog object.
        DOTween.ToAlpha(() => Arrow.color, x => Arrow.color = x, 0f, 0.1f).OnComplete(()=> { gameObject.SetActive(false); });
        GetComponent<Dialog>().BlackCanvasGroup.DOFade(0f, 0.3f).OnComplete(() => { GetComponent<Dialog>().BlackCanvasGroup.gameObject.SetActive(false); });
    }

    /// <summary>
    /// Objects that AnimateHelp1 reveals one at a time, in list order.
    /// </summary>
    public List<GameObject> ArrowsChain1 = new List<GameObject>();

    public List<GameObject> ArrowsChain2 = new List<GameObject>();

    public void ShowHelpChain()
    {
        // Outside level 10 nothing starts and both routine fields stay null.
        if (Main.main.Player.SaveData.Level == 10)
        {
            foreach (var token in Board.board.TokenList)
            {
                if (token.NasceuViaLoading)
                {
                    token.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                    // GetComponentsInChildren<Transform> includes the token's own transform, so
                    // the root is set again here along with every descendant.
                    foreach (Transform item in token.transform.GetComponentsInChildren<Transform>())
                    {
                        item.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                    }
                }
            }

            animateHelp1Routine = Board.board.StartCoroutine(AnimateHelp1());
            animateHelp2Routine = Board.board.StartCoroutine(AnimateHelp2());
        }
    }

    /// <summary>
    /// Hides the chain, waits 3 s, then loops with no exit. Each pass shows the arrows 0.3 s apart,
    /// holds for 0.5 s, hides them all and pauses 0.1 s. With 4 arrows one pass takes 4 × 0.3 + 0.5
    /// + 0.1 = 1.8 s. Only Close stops it.
    /// </summary>
    IEnumerator AnimateHelp1()
    {
        //INICIO ANIMACAO DAS SETAS
        foreach (var arrow in ArrowsChain1)
        {
            arrow.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(3f);

        while (true)
        {
            foreach (var arrow in ArrowsChain1)
            {
                arrow.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForSeconds(0.5f);
            foreach (var arrow in ArrowsChain1)
            {
                arrow.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.1f);
        }
        //FIM ANIMACAO DAS SETAS
    }

    /// <summary>
    /// Same timing as AnimateHelp1 but over ArrowsChain2. Both start in the same frame, so the two
    /// chains play side by side.
    /// </summary>
    IEnumerator AnimateHelp2()
    {
        //INICIO ANIMACAO DAS SETAS
        foreach (var arrow in ArrowsChain2)
        {
            arrow.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(3f);

        while (true)
        {
            foreach (var arrow in ArrowsChain2)
            {
                arrow.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForSeconds(0.5f);
            foreach (var arrow in ArrowsChain2)
            {
                arrow.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.1f);
        }
        //FIM ANIMACAO DAS SETAS
    }
}
