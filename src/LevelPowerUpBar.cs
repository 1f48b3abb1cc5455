/*
 * Keeps TokensAfetados filled with the tokens under threat from the token beneath the pointer, for
 * whichever LevelPowerUp is armed or for arrow mode when Board.board.UsingArrow is set. Update
 * runs every frame and reads the board singleton's TokenMouseOver. It rebuilds the list only when
 * that token differs from the cached TokenEmFoco, so the preview changes when the pointer moves to
 * another token rather than on every frame. Each tool's PowerUpSave.Level widens the preview
 * shape, and other scripts reach the bar through the static instance and GetPowerUp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelPowerUpBar : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last LevelPowerUpBar to wake is the one other scripts see, and it stays
    /// null until one has woken.
    /// </summary>
    public static LevelPowerUpBar instance;
    /// <summary>
    /// Preview output, emptied and refilled by Update. Its order carries meaning for Sword and
    /// Mace, because the row Linha-1 token is inserted at the front.
    /// </summary>
    public List<Token>               TokensAfetados    = new List<Token>();
    public List<LevelPowerUp>        LevelPowerUpList  = new List<LevelPowerUp>();

    public LevelPowerUp ActivePowerUp;


    public Token              TokenEmFoco;

    public CanvasGroup Help;
    public TMPro.TextMeshProUGUI HelpDescription;


    public int LastTokensUsed;
    
    void Awake()
    {   
        instance = this;
    }

    private void Start()
    {
        

    }

    private void Update()
    {
        // With no tool armed and arrow mode off, the preview is emptied every frame, and
        // TokenEmFoco is not updated in that state.
        if (ActivePowerUp == null && !Board.board.UsingArrow)
            TokensAfetados.Clear();


        // Cheat key U unlocks and shows every tool and steps its Level 1→2→3→1; a Level of 3
        // becomes 4 and is reset to 1 on the next line. ControlLevelUnlock runs after the change
        // so it sees the new Level.
        if (Main.main.IsCheatEnabled() && Input.GetKeyDown(KeyCode.U))
            foreach (LevelPowerUp levelPowerUp in LevelPowerUpList)
            {
                levelPowerUp.PowerUpSave.Unlocked = true;
                levelPowerUp.PowerUpSave.Level++;
                if (levelPowerUp.PowerUpSave.Level > 3) levelPowerUp.PowerUpSave.Level = 1;
                levelPowerUp.gameObject.SetActive(true);

                levelPowerUp.ControlLevelUnlock();
            }



        // Unity's == null also holds for a destroyed object, so a stale preview is dropped once
        // its token is gone.
        if (TokenEmFoco == null && TokensAfetados.Count > 0)
            TokensAfetados.Clear();

        if (Board.board.TokenMouseOver != TokenEmFoco)
        {
            // TokenEmFoco follows the pointer only while a tool is armed or arrow mode is on. The
            // list is cleared first, so every branch below builds from empty.
            if (ActivePowerUp != null || Board.board.UsingArrow)
            {
                TokensAfetados.Clear();
                
                TokenEmFoco = Board.board.TokenMouseOver;


                if (TokenEmFoco)
                {

                    // Arrow mode takes precedence over an armed tool. The else branch runs only
                    // with ActivePowerUp set, because the outer test required one or the other.
                    if (Board.board.UsingArrow)
                    {
                        // Columns run from 1 to TotalColunas. Adds every occupied cell in the
                        // focused token's row Linha, then in row Linha-1, and skips null cells and
                        // cells with no Token.
                        for (int x = 1; x <= Board.board.Info.TotalColunas; x++)
                            if (Board.board.BoardTabinColunaLinha(x, TokenEmFoco.AnexadoEm.Linha) != null && Board.board.BoardTabinColunaLinha(x, TokenEmFoco.AnexadoEm.Linha).Token != null)
                                TokensAfetados.Add(Board.board.BoardTabinColunaLinha(x, TokenEmFoco.AnexadoEm.Linha).Token);


                        for (int x = 1; x <= Board.board.Info.TotalColunas; x++)
                            if (Board.board.BoardTabinColunaLinha(x, TokenEmFoco.AnexadoEm.Linha - 1) != null && Board.board.BoardTabinColunaLinha(x, TokenEmFoco.AnexadoEm.Linha - 1).Token != null)
                                TokensAfetados.Add(Board.board.BoardTabinColunaLinha(x, TokenEmFoco.AnexadoEm.Linha - 1).Token);

                    }
                    else
                        switch (ActivePowerUp.PowerUp)
                        {
                            // Hammer adds nothing here, so its preview stays empty.
                            case LevelPowerUps.Hammer:
                                break;
                            case LevelPowerUps.Sword:
                                // The focused token must pass the TipoToken.Token and
                                // empty-PresoPattern test; if it fails, no neighbours are checked
                                // either.
                                if (TokenEmFoco.Info.TipoToken == TipoToken.Token && TokenEmFoco.PresoPattern == "")
                                {
                                    TokensAfetados.Add(TokenEmFoco);


                                    // Level 2 adds the Coluna-1 and Coluna+1 neighbours that pass
                                    // the same test.
                                    if (ActivePowerUp.PowerUpSave.Level >= 2)
                                    {
                                        var Outro = Board.board.BoardTokenInColunaLinha(TokenEmFoco.AnexadoEm.Coluna - 1, TokenEmFoco.AnexadoEm.Linha, false);
                                        if (Outro != null)
                                            if (Outro.Info.TipoToken == TipoToken.Token && Outro.PresoPattern == "")
                                                TokensAfetados.Add(Outro);


                                        var Outro2 = Board.board.BoardTokenInColunaLinha(TokenEmFoco.AnexadoEm.Coluna + 1, TokenEmFoco.AnexadoEm.Linha, false);
                                        if (Outro2 != null)
                                            if (Outro2.Info.TipoToken == TipoToken.Token && Outro2.PresoPattern == "")
                                                TokensAfetados.Add(Outro2);
                                    }

                                    // Level 3 also adds rows Linha-1 and Linha+1. A full hit is
                                    // therefore ordered Linha-1, focus, Coluna-1, Coluna+1,
                                    // Linha+1.
                                    if (ActivePowerUp.PowerUpSave.Level >= 3)
                                    {
                                        var Outro = Board.board.BoardTokenInColunaLinha(TokenEmFoco.AnexadoEm.Coluna, TokenEmFoco.AnexadoEm.Linha - 1, false);
                                        if (Outro != null)
                                            if (Outro.Info.TipoToken == TipoToken.Token && Outro.PresoPattern == "")
                                                TokensAfetados.Insert(0, Outro);

                                        var Outro2 = Board.board.BoardTokenInColunaLinha(TokenEmFoco.AnexadoEm.Coluna, TokenEmFoco.AnexadoEm.Linha + 1, false);
                                        if (Outro2 != null)
                                            if (Outro2.Info.TipoToken == TipoToken.Token && Outro2.PresoPattern == "")
                                                TokensAfetados.Add(Outro2);
                                    }
                                }
                                break;
                            case LevelPowerUps.Staff:
                                if (TokenEmFoco.Info.TipoToken == TipoToken.Token && TokenEmFoco.PresoPattern == "")
                                {
                                    // Collects every token in Board.board.TokenList that has the
                                    // focused token's TokenID and passes the same filter; the
                                    // focused token is among them.
                                    foreach (Token token in Board.board.TokenList)
                                        if (token != null && token.TokenID == TokenEmFoco.TokenID && token.Info.TipoToken == TipoToken.Token && token.PresoPattern == "")
                                            TokensAfetados.Add(token);

                                    // Trimming then removes from the front of the shuffled list,
                                    // so which matches survive is random.
                                    GameUtils.Shuffle(TokensAfetados);

                                    // Level 1 keeps half rounded up: 7 matches → removes 7/2 = 3,
                                    // keeps 4. Level 2 removes the floor of 30%: 7 → (int)2.1 = 2,
                                    // keeps 5. Level 3 keeps all of them.
                                    if (ActivePowerUp.PowerUpSave.Level == 1)
                                        TokensAfetados.RemoveRange(0, TokensAfetados.Count / 2);

                                    if (ActivePowerUp.PowerUpSave.Level == 2)
                                        TokensAfetados.RemoveRange(0, (int)(TokensAfetados.Count * 0.3f));

                                    // The focused token is always in the preview. If trimming
                                    // removed it, it is appended, so the count can be one above
                                    // the kept share (4 becomes 5 in the example).
                                    if (!TokensAfetados.Contains(TokenEmFoco))
                                        TokensAfetados.Add(TokenEmFoco);

                                }
                                break;
                            case LevelPowerUps.Mace:
                                // Mace uses the opposite filter: the token must be a non-Token
                                // TipoToken or have a non-empty PresoPattern, and must not be a
                                // Chest. Its neighbours follow Sword's level pattern and order
                                // under this filter.
                                if (TokenEmFoco.Info.TipoToken != TipoToken.Token || TokenEmFoco.PresoPattern != "")
                                {
                                    if (TokenEmFoco.Info.TipoToken != TipoToken.Chest)
                                    {
                                        TokensAfetados.Add(TokenEmFoco);

                                        if (ActivePowerUp.PowerUpSave.Level >= 2)
                                        {
                                            var Outro = Board.board.BoardTokenInColunaLinha(TokenEmFoco.AnexadoEm.Coluna - 1, TokenEmFoco.AnexadoEm.Linha, false);
                                            if (Outro != null)
                                                if (Outro.Info.TipoToken != TipoToken.Chest)
                                                    if (Outro.Info.TipoToken != TipoToken.Token || Outro.PresoPattern != "")
                                                        TokensAfetados.Add(Outro);


                                            var Outro2 = Board.board.BoardTokenInColunaLinha(TokenEmFoco.AnexadoEm.Coluna + 1, TokenEmFoco.AnexadoEm.Linha, false);
                                            if (Outro2 != null)
                                                if (Outro2.Info.TipoToken != TipoToken.Chest)
                                                    if (Outro2.Info.TipoToken != TipoToken.Token || Outro2.PresoPattern != "")
                                                        TokensAfetados.Add(Outro2);
                                        }

                                        if (ActivePowerUp.PowerUpSave.Level >= 3)
                                        {
                                            var Outro = Board.board.BoardTokenInColunaLinha(TokenEmFoco.AnexadoEm.Coluna, TokenEmFoco.AnexadoEm.Linha - 1, false);
                                            if (Outro != null)
                                                if (Outro.Info.TipoToken != TipoToken.Chest)
                                                    if (Outro.Info.TipoToken != TipoToken.Token || Outro.PresoPattern != "")
                                                        TokensAfetados.Insert(0, Outro);


                                            var Outro2 = Board.board.BoardTokenInColunaLinha(TokenEmFoco.AnexadoEm.Coluna, TokenEmFoco.AnexadoEm.Linha + 1, false);
                                            if (Outro2 != null)
                                                if (Outro2.Info.TipoToken != TipoToken.Chest)
                                                    if (Outro2.Info.TipoToken != TipoToken.Token || Outro2.PresoPattern != "")
                                                        TokensAfetados.Add(Outro2);
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                }
            }
        }
    }


    /// <summary>
    /// Linear search that returns the first tool whose PowerUp matches, or null when none in
    /// LevelPowerUpList does.
    /// </summary>
    public LevelPowerUp GetPowerUp(LevelPowerUps powerup)
    {
        foreach (LevelPowerUp levelPowerUp in LevelPowerUpList)
            if (levelPowerUp.PowerUp == powerup)
                return levelPowerUp;

        return null;
    }



}
