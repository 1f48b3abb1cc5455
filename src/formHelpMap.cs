/*
 * Shows a map help dialog with an optional portrait, translated text, an object lifted out of its
 * place, and an object that pops in. Show moves the given object under the dialog's parent and
 * remembers its old parent. It also scales the object to activate up from zero with an OutBack
 * tween. Only Char 2 or 3 shows a portrait. CloseHelp undoes both steps: it restores the parent
 * and shrinks the activated object, turning it off when the tween ends.
 */
using System;
using DarkTonic.MasterAudio;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class formHelpMap : MonoBehaviour
{
    [Header("Editor")]
    public RectTransform Char2;
    public RectTransform Char3;
    public TextMeshProUGUI labelHelp;

    [Header("Runtime")]
    public Transform OldObjectToBringToFrontParent;
    public RectTransform ObjectToBringToFront;
    public RectTransform ObjectToActivate;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Show(int Char, string Tag, RectTransform _ObjectToBringToFront = null, RectTransform _ObjectToActivate = null)
    {
        Char2.gameObject.SetActive(false);
        Char3.gameObject.SetActive(false);

        ObjectToBringToFront = _ObjectToBringToFront;
        ObjectToActivate = _ObjectToActivate;

        if (ObjectToBringToFront != null)
        {
            // A second Show before CloseHelp overwrites this saved parent, so the two calls must
            // be paired.
            OldObjectToBringToFrontParent = ObjectToBringToFront.transform.parent;
            ObjectToBringToFront.SetParent(transform.parent);
        }

        if (ObjectToActivate != null)
        {
            ObjectToActivate.gameObject.SetActive(true);

            // z stays at 1, so only x and y grow from zero.
            ObjectToActivate.transform.localScale = new Vector3(0,0,1);
            ObjectToActivate.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

        switch (Char)
        {
            case 2: Char2.gameObject.SetActive(true); break;
            case 3: Char3.gameObject.SetActive(true); break;
        }

        labelHelp.text = I2.Loc.LocalizationManager.GetTermTranslation(Tag);
        Dialogs.ShowDialog(GetComponent<Dialog>(), 0f, ShowDialogEffect.Move);
    }

    public void CloseHelp()
    {
        if (ObjectToBringToFront != null)
            ObjectToBringToFront.SetParent(OldObjectToBringToFrontParent);

        if (ObjectToActivate != null)
            ObjectToActivate.transform.DOScale(new Vector3(0, 0, 1), 0.3f).SetEase(Ease.InBack).OnComplete(() => { ObjectToActivate.gameObject.SetActive(false); });

        Dialogs.CloseDialog(gameObject);
    }
}
