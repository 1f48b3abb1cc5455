/*
 * Pairs a dialog localization term with the Personagem who speaks it, serializable by Unity.
 */
using I2.Loc;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

[System.Serializable]
public class DialogPersonagem
{
    public Personagem Personagem;

    public string DialogTag;

    public DialogPersonagem(string _Tag, Personagem _personagem)
    {
        DialogTag = _Tag;
        Personagem = _personagem;
    }
}
