/*
 * Shows one sprite per available token in up to six fixed slots and hides the slots left over. The
 * class is not a component, so its Update runs only when owning code calls it. Each call reads the
 * token list of Board.board afresh and sends each present entry through UpdateToken.
 */
using UnityEngine;
[System.Serializable]
public class BoardEditorLevelTokens
{
    public GameObject Token1;
    public GameObject Token2;
    public GameObject Token3;
    public GameObject Token4;
    public GameObject Token5;
    public GameObject Token6;
    public void Update()
    {
        // Slot n shows entry n-1 only when the list has at least n entries. With three entries,
        // slots 1 to 3 are shown and 4 to 6 hidden, and entries past the sixth are never shown.
        if (Board.board.Info.AvailableTokens.Count >= 1)
        {
            UpdateToken(Token1, Board.board.Info.AvailableTokens[0]);
        }
        else
        {
            Token1.gameObject.SetActive(false);
        }
        if (Board.board.Info.AvailableTokens.Count >= 2)
        {
            UpdateToken(Token2, Board.board.Info.AvailableTokens[1]);
        }
        else
        {
            Token2.gameObject.SetActive(false);
        }
        if (Board.board.Info.AvailableTokens.Count >= 3)
        {
            UpdateToken(Token3, Board.board.Info.AvailableTokens[2]);
        }
        else
        {
            Token3.gameObject.SetActive(false);
        }
        if (Board.board.Info.AvailableTokens.Count >= 4)
        {
            UpdateToken(Token4, Board.board.Info.AvailableTokens[3]);
        }
        else
        {
            Token4.gameObject.SetActive(false);
        }
        if (Board.board.Info.AvailableTokens.Count >= 5)
        {
            UpdateToken(Token5, Board.board.Info.AvailableTokens[4]);
        }
        else
        {
            Token5.gameObject.SetActive(false);
        }
        if (Board.board.Info.AvailableTokens.Count >= 6)
        {
            UpdateToken(Token6, Board.board.Info.AvailableTokens[5]);
        }
        else
        {
            Token6.gameObject.SetActive(false);
        }
    }
    void UpdateToken(GameObject slot, string _token)
    {
        // The slot is activated before its sprite is set. The object must carry a SpriteRenderer,
        // and the sprite comes from Board.board for the given token name.
        slot.gameObject.SetActive(true);
        slot.GetComponent<SpriteRenderer>().sprite = Board.board.getTokenSprite(_token);
    }
}
