/*
 * Fills the save panel with fixed slots for levels 1 to 100; the name of the clicked slot sets the
 * level before the editor saves.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using TMPro;

public class EditorSaveLevel : MonoBehaviour
{

    public GameObject Buttons;
    public Sprite base_blue;
    public Sprite base_yellow;
    public Sprite base_black;

    private void OnEnable()
    {
        //lets clean..
        foreach (Transform child in Buttons.GetComponentsInChildren<Transform>())
        {
            if (child.name != "Buttons")
                Destroy(child.gameObject);
        }

        string path = Path.Combine(Main.main.SaveFolder, "levels/");
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);


        int x = -200;
        int y = 235;
        for (int i = 1; i <= 100; i++)
        {
            GameObject button = (GameObject)Instantiate(Resources.Load("Prefabs/prefab_SaveLevelButton"));
            button.transform.parent = Buttons.transform;
            button.transform.localPosition = new Vector3(x, y, 0);

            // Blue marks slots that already have a file. Yellow for the current level overrides
            // it, and other slots keep the prefab's own sprite.
            if (File.Exists(path + (i < 10 ? "00" : (i < 100 ? "0" : "")) + i + ".txt"))
                button.GetComponent<Image>().sprite = base_blue;

            if (Board.board.Info.Level == i)
                button.GetComponent<Image>().sprite = base_yellow;

            // Names stay unpadded, such as 7, which int.Parse in ButtonSaveLoad reads the same as
            // 007.
            button.name = i.ToString();
            button.GetComponentInChildren<TextMeshPro>().text = i.ToString();
            // With 11 slots per row, the 100 slots fill ten rows, and the last row holds one.
            x += 38;
            if (x > 200)
            {
                x = -200;
                y -= 30;
            }
        }
    }
}
