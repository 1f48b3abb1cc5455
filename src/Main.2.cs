/*
 * Serializable save-data records: hero unlock flags, power-up levels and tokens, the list of shown
 * dialog names, and per-level item targets with a found count that starts at zero.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HeroesSave
{
    public int Hero;
    public bool Unlocked;
}

[Serializable]
public class PowerUpSave
{
    public LevelPowerUps PowerUp;
    public int Level = 1;
    public bool Unlocked;
    public float Tokens = 0f;
}

[Serializable]
public class PlayerDialog
{
    public List<string> Dialogs = new List<string>();
}

[Serializable]
public class LevelItem
{
    public int Level;
    public string ItemName;
    public int Qtde;
    public int QtdeFound = 0;

    public LevelItem(int _Level, string _ItemName, int _Qtde)
    {
        Level = _Level;
        ItemName = _ItemName;
        Qtde = _Qtde;
    }
}
