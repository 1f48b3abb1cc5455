/*
 * Fills the load panel with one button per .txt file in the editor's levels folder. Each button is
 * named after its file so that ButtonSaveLoad can parse the level from it.
 */
using UnityEngine;
using System.IO;
using TMPro;
using UnityEngine.UI;


public class EditorLoadLevel : MonoBehaviour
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
			// GetComponentsInChildren also returns the container itself, so its name is excluded
			// to keep it from being destroyed.
			if(child.name != "Buttons")
            	Destroy(child.gameObject);
        }

        string path = Path.Combine(Main.main.SaveFolder, "levels/");
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);

        Debug.Log(path);

        DirectoryInfo dir = new DirectoryInfo(path);      
        FileInfo[] files = dir.GetFiles("*.txt");

        int x = -200;
        int y = 235;
        foreach (FileInfo fi in files)
        {
            GameObject button = (GameObject)Instantiate(Resources.Load("Prefabs/prefab_LoadLevelButton"));
            button.transform.parent = Buttons.transform;
            button.transform.localPosition = new Vector3(x, y, 0);

            string levelName = Path.GetFileNameWithoutExtension(fi.Name);
            button.GetComponent<Image>().sprite = base_blue;
            // Compares against the current level padded to three digits, so level 7 matches 007.
            if (Board.board.Info.Level.ToString("000") == levelName)
                button.GetComponent<Image>().sprite = base_yellow;

            button.name = levelName;
            button.GetComponentInChildren<TextMeshPro>().text = levelName;
            x += 38;
            // Buttons sit 38 units apart starting at -200, so each row holds 11 before wrapping 30
            // units down.
            if (x > 200)
            {
                x = -200;
                y -= 30;
            }
            Debug.Log(fi.FullName);
        }
    }
}
