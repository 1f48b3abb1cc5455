/*
 * Greets a newly unlocked hero. Show spawns that hero's map character under this form, fills the
 * label with the hero's localized welcome including the player's saved name, and opens the form as
 * a dialog.
 */
using TMPro;
using UnityEngine;
using I2.Loc;
using DarkTonic.MasterAudio;

public class formNewHero : MonoBehaviour
{

    public TextMeshProUGUI label;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// _Hero must be 1 to 5. Each number picks one prefab from Resources, and no other value
    /// assigns heroObject.
    /// </summary>
    public void Show(int _Hero)
    {
        GameObject heroObject = null;

        switch (_Hero)
        {

            case 1: heroObject = (GameObject)GameObject.Instantiate(Resources.Load("Characters/Map/Knight")); break;
            case 2: heroObject = (GameObject)GameObject.Instantiate(Resources.Load("Characters/Map/Archer")); break;
            case 3: heroObject = (GameObject)GameObject.Instantiate(Resources.Load("Characters/Map/Dwarf")); break;
            case 4: heroObject = (GameObject)GameObject.Instantiate(Resources.Load("Characters/Map/Sorceress")); break;
            case 5: heroObject = (GameObject)GameObject.Instantiate(Resources.Load("Characters/Map/Warrior")); break;

        }
        heroObject.transform.SetParent(transform);
        heroObject.gameObject.SetActive(true);

        // Builds the term key from the number, so 3 gives hero_03_welcome.
        label.text = LocalizationManager.GetTermTranslation("hero_0" + _Hero + "_welcome");
        label.text = label.text.Replace("%player_name", Main.main.Player.SaveData.Name);

        Dialogs.ShowDialog(gameObject);
    }
}
