/*
 * Lays out the editor's goal counters and asks the editor to refresh them whenever the panel
 * opens.
 */
using UnityEngine;

public class EditorLevelObjectives : MonoBehaviour {

    public GameObject[] Objectives;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
    }

    private void FixedUpdate()
    {
        int xpos = 20;
        int ypos = -60;
        foreach (GameObject item in Objectives)
        {
            // Counters at zero scale are skipped; visible ones stack downward from (20, -60), 37
            // units apart, so the third visible one sits at y -134.
            if (item.transform.localScale != Vector3.zero)
            {
                item.GetComponent<RectTransform>().anchoredPosition = new Vector2(xpos, ypos);
                ypos -= 37;
            }
        }
    }

    private void OnEnable()
    {
		if(BoardEditor.instance)
			BoardEditor.instance.UpdateBoardObjectives();
    }    

    public void Close()
    {
        Dialogs.CloseDialog(gameObject);
    }

}
