/*
 * Shows a localized notice for a tool, one of five hero portraits and a pointer arrow that fades
 * in after a delay, then opens itself through Dialogs. Close removes it from Dialogs.Modals,
 * deactivates it after a short arrow tween and fades its black backdrop out.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpUnlocked : MonoBehaviour
{
    public TextMeshProUGUI labelText;

    public GameObject Hero_01;
    public GameObject Hero_02;
    public GameObject Hero_03;
    public GameObject Hero_04;
    public GameObject Hero_05;

    public Image Arrow;
    void Start()
    {
      
    }

    void Update()
    {

    }

    public void Show(string helpTag, LevelPowerUps powerup, int Char, float ArrowOffSetY = 0, float ArrowOffSetX = 0)
    {
        labelText.text = LocalizationManager.GetTermTranslation(helpTag);

        // Char selects portrait 1 to 5; any other value hides all five.
        Hero_01.gameObject.SetActive(Char == 1);
        Hero_02.gameObject.SetActive(Char == 2);
        Hero_03.gameObject.SetActive(Char == 3);
        Hero_04.gameObject.SetActive(Char == 4);
        Hero_05.gameObject.SetActive(Char == 5);

        // The four listed tools override the offsets the caller passed, and any other value keeps
        // them. Translate is relative, so the offset adds to the arrow's current position.
        switch (powerup)
        {
            case LevelPowerUps.Sword:
                ArrowOffSetY =  30;
                break;
            case LevelPowerUps.Hammer:
                ArrowOffSetY = -40;
                break;
            case LevelPowerUps.Staff:
                ArrowOffSetX = 100;
                ArrowOffSetY =  -40;
                break;
            case LevelPowerUps.Mace:
                ArrowOffSetX = 100;
                ArrowOffSetY = 30;
                break;
        }

        Arrow.gameObject.SetActive(true);
        Arrow.transform.Translate(ArrowOffSetX, ArrowOffSetY, 0);
        Arrow.color = new Color(1, 1, 1, 0);

        // The arrow starts fully transparent and fades in over 0.5 seconds after a 2.5-second
        // delay.
        DOTween.ToAlpha(() => Arrow.color, x => Arrow.color = x, 1, 0.5f).SetDelay(2.5f);
        Dialogs.ShowDialog(GetComponent<Dialog>(), 2f, ShowDialogEffect.Move);
    }

    public void Close()
    {
        Dialogs.Modals.Remove(GetComponent<Dialog>());

        // The panel is deactivated when the 0.1-second arrow tween completes. The backdrop fades
        // over 0.3 seconds and is then deactivated too.
        DOTween.ToAlpha(() => Arrow.color, x => Arrow.color = x, 1, 0.1f).OnComplete(() => gameObject.SetActive(false));

        GetComponent<Dialog>().BlackCanvasGroup.DOFade(0, 0.3f).OnComplete(() => GetComponent<Dialog>().BlackCanvasGroup.gameObject.SetActive(false));
    }
}
