/*
 * Runs the level editor scene: it turns mouse input over board tabs into edits, keeps the
 * on-screen labels in step with the board, and saves, loads and steps between numbered levels.
 * SetOperation picks the active tool from the clicked button, and Update applies that tool to
 * whichever tab the pointer is on. Left button paints and right button erases. Most edits end in
 * UpdateBoardObjectives, which rebuilds the level objectives from the allowed tokens and the
 * chests. A Level of -1 marks a board that has never been saved, so Save and Play open the save
 * dialog first. BoardTabSave is the serializable per-tab record that holds a tab's layout and
 * token when saving and restores it when loading.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoardEditor : MonoBehaviour
{
	/// <summary>
	/// Set only at the end of Start, so the instance checks in SetAvailableTokens and EditorNew
	/// skip objective updates while Start itself is still running.
	/// </summary>
	public static BoardEditor instance;
	public static bool Running;
	/// <summary>
	/// Tool applied by Update to the focused tab, chosen by SetOperation.
	/// </summary>
	public EditorOperation ActiveOperation;
	public GameObject AvailableTokens;
	public Board Board;
	/// <summary>
	/// Set by SetOperation so the click that picks a tool is not also painted onto the board;
	/// Update clears it at the end of every frame.
	/// </summary>
	public bool IgnoreClick;
	/// <summary>
	/// Last tab the current drag acted on, so holding the button on one tab applies a toggle once
	/// instead of every frame; cleared when no button is held.
	/// </summary>
	public BoardTab LastTabEdited;
	public BoardTab LastTabFocused;
	public BoardEditorLevelTokens LevelTokens;
	public GameObject btNew;
	public GameObject btNext;
	public GameObject btPrior;
	public GameObject btSave;
	public GameObject dialogObjectives;
	public Dialog formLoad;
	public Dialog formSave;

	public Toggle cbAutoCalculate;
	public TextMeshPro labelAvailableTokens;
	public TextMeshPro labelBackground;
	public TextMeshPro labelLevelName;
	public TextMeshPro labelSize;
	public TextMeshPro label1Star;
	public TextMeshPro label2Star;
	public TextMeshPro label3Star;
	public TextMeshPro labelIce;
	public TextMeshPro labelMetal;
	public TextMeshPro labelLava;
	public TextMeshPro labelVirus;
	public TextMeshPro labelStone;
	public TextMeshPro labelChain;
	public TextMeshPro labelBox;
	public TextMeshPro labelSpecial;
	public TextMeshPro labelTokensEnfeiticadosValue;
	public TextMeshPro labelMovimentsLimitValue;
	public TextMeshPro labelChestQtde;
	public TextMeshPro labelChestQtdeLevel;
	public TextMeshPro labelChestMax;

	/// <summary>
	/// Sets the tab size, starts the token panel rotated to its hidden -90 degree angle and reads
	/// the toggles into the board's allowed tokens. It then loads the saved level, falling back to
	/// a blank board. A stored level of -1 (unsaved) is turned into 1 before loading.
	/// </summary>
	private void Start()
	{
		Board.Info.TabWidth = 60;
		Board.Info.TabHeight = 60;
		AvailableTokens.transform.eulerAngles = new Vector3(0f, -90f, 0f);
		SetAvailableTokens();
		Board.NewBoard();
		if (Main.main.Player.SaveData.Level == -1)
		{
			Main.main.Player.SaveData.Level = 1;
		}
		if (!BoardSaveLoad.Load(Main.main.Player.SaveData.Level))
		{
			EditorNew();
		}
		instance = this;
		Running = true;
	}

	/// <summary>
	/// Refreshes every statistic and settings label from the board on each physics step, so values
	/// changed anywhere (buttons, loads, edits) show without explicit refresh calls.
	/// </summary>
	private void FixedUpdate()
	{
		cbAutoCalculate.isOn = Board.board.Info.AutoCalculateScore;
		labelBackground.text = Board.board.Info.Background + string.Empty;
		labelIce.text = Board.board.Statistics.Ice + string.Empty;
		labelMetal.text = Board.board.Statistics.Metal + string.Empty;
		labelBox.text = Board.board.Statistics.Box + string.Empty;
		labelSpecial.text = Board.board.Statistics.Special + string.Empty;
		labelLava.text = Board.board.Statistics.Lava + string.Empty;
		labelVirus.text = Board.board.Statistics.Virus + string.Empty;
		labelStone.text = Board.board.Statistics.Stone + string.Empty;
		labelChain.text = Board.board.Statistics.Chain + string.Empty;
		labelMovimentsLimitValue.text = Board.board.Info.MovementsLimit + string.Empty;
		labelChestMax.text = Board.board.Info.MaxChests + string.Empty;
		labelChestQtdeLevel.text = Board.board.Statistics.Chest + string.Empty;
		labelChestQtde.text = Board.board.Info.Chests + string.Empty;

		var minColumn = -1;
		var minRow = -1;
		var maxColumn = -1;
		var maxRow = -1;
		var visibleTabs = 0;
		for (var i = 0; i < Board.board.Info.TotalColunas - 1; i++)
		{
			for (var j = 0; j < Board.board.Info.TotalLinhas - 1; j++)
			{
				if (!Board.board.Tabs[i, j].Visible)
				{
					continue;
				}
				// Only visible tabs count toward the "Tiles" size label.
				visibleTabs++;
				if (minColumn == -1 || i < minColumn)
				{
					minColumn = i;
				}
				if (minRow == -1 || j < minRow)
				{
					minRow = j;
				}
				if (maxColumn == -1 || i > maxColumn)
				{
					maxColumn = i;
				}
				if (maxRow == -1 || j > maxRow)
				{
					maxRow = j;
				}
			}
		}
		labelSize.text = visibleTabs + " Tiles";
		// With auto-calculate on, the star thresholds are recomputed every step, which would
		// overwrite manual values; the Plus/Minus star methods therefore switch it off.
		if (Board.board.Info.AutoCalculateScore)
		{
			Board.board.Info.CalculateScore();
		}
		label1Star.text = Board.board.Info.Star1Score + string.Empty;
		label2Star.text = Board.board.Info.Star2Score + string.Empty;
		label3Star.text = Board.board.Info.Star3Score + string.Empty;
	}

	/// <summary>
	/// Paints with the left button and erases with the right button on the focused editable tab.
	/// Edits happen only when the pointer reaches a tab different from LastTabEdited, so a drag
	/// edits each tab it crosses exactly once.
	/// </summary>
	private void Update()
	{
		labelLevelName.text = Board.board.Info.Level == -1 ? "New" : Board.board.Info.Level + string.Empty;
		btPrior.gameObject.SetActive(Main.main.Player.SaveData.Level > 1);
		LevelTokens.Update();
		if (!IgnoreClick && BoardTab.TabFocused != null && BoardTab.TabFocused.CanBeEdited())
		{
			if (Input.GetMouseButton(0))
			{
				if (LastTabEdited != BoardTab.TabFocused)
				{
					LastTabEdited = BoardTab.TabFocused;
					switch (ActiveOperation)
					{
						case EditorOperation.CreateTab:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							break;
						case EditorOperation.Special1:
						{
							// Takes the trailing digit of the enum name, so Special1 yields 1. The
							// branch then toggles the tab between that special and none.
							var special = int.Parse(ActiveOperation.ToString().Substring(ActiveOperation.ToString().Length - 1, 1));
							if (LastTabEdited.TokenSpecial != 1)
							{
								SetLastTabVisible();
								LastTabEdited.TokenSpecial = special;
							}
							else
							{
								LastTabEdited.TokenSpecial = 0;
							}
							LastTabEdited.Configure();
							break;
						}
						// Most placement tools follow one pattern: make the tab visible (clearing
						// its special), remove any existing token, then spawn the chosen token
						// type.
						case EditorOperation.Box:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.Box);
							break;
						case EditorOperation.Chain:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							// A chained piece is an ordinary token spawned with the "chain"
							// PresoPattern, not a separate token type.
							LastTabEdited.SpawnToken(false, TipoToken.Token);
							LastTabEdited.Token.PresoPattern = "chain";
							break;
						case EditorOperation.Potion:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.OnboardPowerUp01);
							break;
						case EditorOperation.Bomb:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.OnboardPowerUp03);
							break;
						case EditorOperation.Token:
							// The plain Token tool only replaces the piece; it leaves visibility
							// and the special untouched.
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.Token);
							break;
						case EditorOperation.RocketLeftRight:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.OnboardPowerUp02a);
							break;
						case EditorOperation.RocketUpDown:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.OnboardPowerUp02b);
							break;
						case EditorOperation.Stone:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.Stone);
							break;
						case EditorOperation.Lava:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.Lava);
							break;
						case EditorOperation.Virus:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.Thing);
							break;
						case EditorOperation.Chest:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.Chest);
							break;
						case EditorOperation.Ice:
							SetLastTabVisible();
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(false);
							}
							LastTabEdited.SpawnToken(false, TipoToken.Ice);
							break;
						case EditorOperation.Metal:
							// Toggles the tab's second special flag between 0 and 1.
							if (LastTabEdited.TokenSpecial2 == 0)
							{
								LastTabEdited.TokenSpecial2 = 1;
							}
							else
							{
								LastTabEdited.TokenSpecial2 = 0;
							}
							LastTabEdited.Configure();
							break;
						case EditorOperation.NoSpawn:
							// NoSpawn and EmptyAtStart are only toggled on visible tabs; hidden
							// tabs keep their current values.
							if (LastTabEdited.Visible)
							{
								LastTabEdited.NoSpawn = !LastTabEdited.NoSpawn;
							}
							break;
						case EditorOperation.EmptyAtStart:
							if (LastTabEdited.Visible)
							{
								LastTabEdited.Emptyatstart = !LastTabEdited.Emptyatstart;
							}
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
				}
				// Runs on every frame the button is held, even when no tab changed, so objectives
				// always match the board.
				UpdateBoardObjectives();
			}
			else if (Input.GetMouseButton(1))
			{
				if (LastTabEdited != BoardTab.TabFocused)
				{
					LastTabEdited = BoardTab.TabFocused;
					switch (ActiveOperation)
					{
						case EditorOperation.CreateTab:
							// Hiding a tab also strips its token and both specials, then rebuilds
							// the borders because they follow the visible area.
							if (LastTabEdited.Visible)
							{
								LastTabEdited.Visible = false;
								if (LastTabEdited.Token)
								{
									LastTabEdited.Token.Despawn(false);
								}
								LastTabEdited.TokenSpecial = 0;
								LastTabEdited.TokenSpecial2 = 0;
								LastTabEdited.Configure();
								Board.board.CreateBorders();
							}
							break;
						case EditorOperation.Box:
						case EditorOperation.Ice:
						case EditorOperation.Lava:
						case EditorOperation.Virus:
						case EditorOperation.Chest:
						case EditorOperation.Stone:
						case EditorOperation.Chain:
						case EditorOperation.Potion:
						case EditorOperation.RocketLeftRight:
						case EditorOperation.RocketUpDown:
						case EditorOperation.Bomb:
						case EditorOperation.Token:
							if (LastTabEdited.Token)
							{
								LastTabEdited.Token.Despawn(true);
							}
							break;
						case EditorOperation.Special1:
							LastTabEdited.TokenSpecial = 0;
							LastTabEdited.Configure();
							break;
						case EditorOperation.Metal:
							LastTabEdited.TokenSpecial2 = 0;
							LastTabEdited.Configure();
							break;
						case EditorOperation.NoSpawn:
							if (LastTabEdited.Visible)
							{
								LastTabEdited.NoSpawn = false;
							}
							break;
						case EditorOperation.EmptyAtStart:
							if (LastTabEdited.Visible)
							{
								LastTabEdited.Emptyatstart = false;
							}
							break;
					}
				}
				UpdateBoardObjectives();
			}
			else
			{
				LastTabEdited = null;
			}
		}
		IgnoreClick = false;
	}

	/// <summary>
	/// Clears the objectives and fills the five token slots from AvailableTokens in list order.
	/// Slots past the list length get an empty sprite ID. The chest objective is the chests placed
	/// on the board plus Info.Chests. For example, 2 chest tokens on the board and Chests = 3 give
	/// a chest objective of 5.
	/// </summary>
	public void UpdateBoardObjectives()
	{
		Board.board.Objectives.Clear();
		Board.board.Objectives.Token1.spriteID = Board.board.Info.AvailableTokens.Count >= 1 ? Board.board.Info.AvailableTokens[0] : "";
		Board.board.Objectives.Token2.spriteID = Board.board.Info.AvailableTokens.Count >= 2 ? Board.board.Info.AvailableTokens[1] : "";
		Board.board.Objectives.Token3.spriteID = Board.board.Info.AvailableTokens.Count >= 3 ? Board.board.Info.AvailableTokens[2] : "";
		Board.board.Objectives.Token4.spriteID = Board.board.Info.AvailableTokens.Count >= 4 ? Board.board.Info.AvailableTokens[3] : "";
		Board.board.Objectives.Token5.spriteID = Board.board.Info.AvailableTokens.Count >= 5 ? Board.board.Info.AvailableTokens[4] : "";
		var tabs = Board.board.Tabs;
		var maxColumn = tabs.GetUpperBound(0);
		var maxRow = tabs.GetUpperBound(1);
		for (var i = tabs.GetLowerBound(0); i <= maxColumn; i++)
		{
			for (var j = tabs.GetLowerBound(1); j <= maxRow; j++)
			{
				var boardTab = tabs[i, j];
				// Reset to zero for every cell, so this objective always ends at 0.
				Board.board.Objectives.SpecialToken1.Qtde = 0;
				if (boardTab.Token && boardTab.Token.Info.TipoToken == TipoToken.Chest)
				{
					Board.board.Objectives.Chest.Qtde++;
				}
			}
		}
		Board.board.Objectives.Chest.Qtde += Board.board.Info.Chests;
	}

	/// <summary>
	/// Clears the tab's special and makes it visible before a piece is placed. Borders are rebuilt
	/// only when visibility actually changes, not on every placement.
	/// </summary>
	private void SetLastTabVisible()
	{
		LastTabEdited.TokenSpecial = 0;
		LastTabEdited.Configure();
		if (!LastTabEdited.Visible)
		{
			LastTabEdited.Visible = true;
			Board.board.CreateBorders();
		}
	}

	/// <summary>
	/// Builds a blank 12 by 12 board with Level -1 on both the board and the save data, marking it
	/// as unsaved. Next, Save and New stay hidden until SaveOk or Load shows them again.
	/// </summary>
	public void EditorNew()
	{
		Board.Info.TotalColunas = 12;
		Board.Info.TotalLinhas = 12;
		Board.Info.TabWidth = 60;
		Board.Info.TabHeight = 60;
		btNext.gameObject.SetActive(false);
		btSave.gameObject.SetActive(false);
		btNew.gameObject.SetActive(false);
		Board.NewBoard();
		Board.board.Info.Level = -1;
		Main.main.Player.SaveData.Level = -1;
		for (var i = 0; i < Board.board.Info.TotalColunas - 1; i++)
		{
			for (var j = 0; j < Board.board.Info.TotalLinhas - 1; j++)
			{
				Board.board.Tabs[i, j].Visible = true;
			}
		}
		if (instance)
		{
			instance.UpdateBoardObjectives();
		}
	}

	/// <summary>
	/// Maps the name of the object under the pointer to a tool, so the button GameObjects must keep
	/// these exact names. If no name matches, the tool stays unchanged. "btCrystal" selects the
	/// same Box tool as "btBox".
	/// </summary>
	public void SetOperation(BaseEventData _item)
	{
		var pointerEventData = (PointerEventData) _item;
		if (pointerEventData.pointerEnter.name == "btTab")
		{
			ActiveOperation = EditorOperation.CreateTab;
		}
		if (pointerEventData.pointerEnter.name == "btSpecial1")
		{
			ActiveOperation = EditorOperation.Special1;
		}
		if (pointerEventData.pointerEnter.name == "btBox")
		{
			ActiveOperation = EditorOperation.Box;
		}
		if (pointerEventData.pointerEnter.name == "btIce")
		{
			ActiveOperation = EditorOperation.Ice;
		}
		if (pointerEventData.pointerEnter.name == "btLava")
		{
			ActiveOperation = EditorOperation.Lava;
		}
		if (pointerEventData.pointerEnter.name == "btChest")
		{
			ActiveOperation = EditorOperation.Chest;
		}
		if (pointerEventData.pointerEnter.name == "btVirus")
		{
			ActiveOperation = EditorOperation.Virus;
		}
		if (pointerEventData.pointerEnter.name == "btMetal")
		{
			ActiveOperation = EditorOperation.Metal;
		}
		if (pointerEventData.pointerEnter.name == "btNoSpawn")
		{
			ActiveOperation = EditorOperation.NoSpawn;
		}
		if (pointerEventData.pointerEnter.name == "btEmpty")
		{
			ActiveOperation = EditorOperation.EmptyAtStart;
		}
		if (pointerEventData.pointerEnter.name == "btStone")
		{
			ActiveOperation = EditorOperation.Stone;
		}
		if (pointerEventData.pointerEnter.name == "btCrystal")
		{
			ActiveOperation = EditorOperation.Box;
		}
		if (pointerEventData.pointerEnter.name == "btChain")
		{
			ActiveOperation = EditorOperation.Chain;
		}
		if (pointerEventData.pointerEnter.name == "btPotion")
		{
			ActiveOperation = EditorOperation.Potion;
		}
		if (pointerEventData.pointerEnter.name == "btBomb")
		{
			ActiveOperation = EditorOperation.Bomb;
		}
		if (pointerEventData.pointerEnter.name == "btToken")
		{
			ActiveOperation = EditorOperation.Token;
		}
		if (pointerEventData.pointerEnter.name == "btRocketLeftRight")
		{
			ActiveOperation = EditorOperation.RocketLeftRight;
		}
		if (pointerEventData.pointerEnter.name == "btRocketUpDown")
		{
			ActiveOperation = EditorOperation.RocketUpDown;
		}
		// Stops Update from painting with the same click that selected the tool.
		IgnoreClick = true;
	}

	/// <summary>
	/// Unity reports the hidden -90 degree angle as 270 in eulerAngles, so 270 means hidden and the
	/// panel bounces open to 0. Any other angle rotates it back to -90.
	/// </summary>
	public void ShowHideAvailableTokens()
	{
		if (AvailableTokens.transform.eulerAngles.y == 270f)
		{
			AvailableTokens.transform.DOLocalRotate(Vector3.zero, 0.4f).SetEase(Ease.OutBounce);
		}
		else
		{
			AvailableTokens.transform.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.4f).SetEase(Ease.InBounce);
		}
	}

	public void ShowObjectives()
	{
		Dialogs.ShowDialog(dialogObjectives);
	}

	/// <summary>
	/// Pushes the board's allowed tokens into the toggles, which are named by token ID. This is the
	/// reverse of SetAvailableTokens.
	/// </summary>
	public void LoadAvailableTokens()
	{
		foreach (var toggle in AvailableTokens.GetComponentsInChildren<Toggle>())
		{
			toggle.isOn = Board.board.Info.AvailableTokens.Contains(toggle.name);
		}
		labelAvailableTokens.text = "Available Tokens (" + Board.board.Info.AvailableTokens.Count + ")";
	}

	/// <summary>
	/// Rebuilds the allowed token list from scratch out of the toggles that are on, in child order.
	/// That order decides which token fills each objective slot.
	/// </summary>
	public void SetAvailableTokens()
	{
		Board.board.Info.AvailableTokens.Clear();
		foreach (var toggle in AvailableTokens.GetComponentsInChildren<Toggle>())
		{
			if (toggle.isOn)
			{
				Board.board.Info.AvailableTokens.Add(toggle.name);
			}
		}
		labelAvailableTokens.text = "Available Tokens (" + Board.board.Info.AvailableTokens.Count + ")";
		if (instance)
		{
			instance.UpdateBoardObjectives();
		}
		if (instance)
		{
			instance.UpdateBoardObjectives();
		}
	}

	/// <summary>
	/// A board that has a level number is written over in place; an unsaved one (Level -1) opens
	/// the save dialog so a level can be chosen.
	/// </summary>
	public void Save()
	{
		UpdateBoardObjectives();
		if (Board.board.Info.Level != -1)
		{
			SaveOk();
			return;
		}
		SaveAs();
	}

	public void SaveAs()
	{
		Dialogs.ShowDialog(formSave, 0.0f, ShowDialogEffect.Move);
	}

	public void Load()
	{
		btNext.gameObject.SetActive(true);
		btSave.gameObject.SetActive(true);
		btNew.gameObject.SetActive(true);
		Dialogs.ShowDialog(formLoad, 0.0f, ShowDialogEffect.Move);
	}

	/// <summary>
	/// Copies the board's level into the save data before writing, so NextLevel, PriorLevel and the
	/// Prior button work from the level just saved. Also re-shows the buttons that EditorNew hid.
	/// </summary>
	public void SaveOk()
	{
		btNext.gameObject.SetActive(true);
		btSave.gameObject.SetActive(true);
		btNew.gameObject.SetActive(true);
		Main.main.Player.SaveData.Level = Board.board.Info.Level;
		new BoardSaveLoad(Board.board).Save();
		if (instance)
		{
			instance.UpdateBoardObjectives();
		}
	}

	/// <summary>
	/// Saves the current level, then tries the next one. If loading fails, the counter is rolled
	/// back and the current board stays. For example, from level 5 with no level 6, Level goes 6
	/// and then back to 5.
	/// </summary>
	public void NextLevel()
	{
		SaveOk();
		Main.main.Player.SaveData.Level++;
		if (!BoardSaveLoad.Load(Main.main.Player.SaveData.Level))
		{
			Main.main.Player.SaveData.Level--;
		}
	}

	/// <summary>
	/// Saves, then loads the previous level without checking the result; Update shows the Prior
	/// button only while Level is above 1.
	/// </summary>
	public void PriorLevel()
	{
		SaveOk();
		Main.main.Player.SaveData.Level--;
		BoardSaveLoad.Load(Main.main.Player.SaveData.Level);
	}

	/// <summary>
	/// Play-testing needs a level number, so an unsaved board opens the save dialog instead.
	/// Otherwise the board is saved and the "level" scene is loaded.
	/// </summary>
	public void Play()
	{
		if (Board.board.Info.Level == -1)
		{
			SaveAs();
			return;
		}
		SaveOk();
		Application.LoadLevel("level");
	}

	/// <summary>
	/// Cycles the background through 1 to 7: 7 wraps to 1.
	/// </summary>
	public void NextBackground()
	{
		Board.board.Info.Background++;
		if (Board.board.Info.Background > 7)
		{
			Board.board.Info.Background = 1;
		}
		Board.board.LoadBackground();
	}

	/// <summary>
	/// Cycles the other way: 1 wraps to 7.
	/// </summary>
	public void PriorBackground()
	{
		Board.board.Info.Background--;
		if (Board.board.Info.Background < 1)
		{
			Board.board.Info.Background = 7;
		}
		Board.board.LoadBackground();
	}

	public void MoreMovimentsLimit()
	{
		// Step size: LeftAlt adds 100, else LeftShift adds 10, else 1. Alt is checked first when
		// both are held.
		Board.board.Info.MovementsLimit += Input.GetKey(KeyCode.LeftAlt) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : 1);
	}

	public void LessMoviments()
	{
		// Uses the same step sizes and clamps at 0, so 5 minus 10 gives 0.
		Board.board.Info.MovementsLimit -= Input.GetKey(KeyCode.LeftAlt) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : 1);
		if (Board.board.Info.MovementsLimit < 0)
		{
			Board.board.Info.MovementsLimit = 0;
		}
	}

	public void MoreLevelGold()
	{
		Board.board.Info.LevelGold += Input.GetKey(KeyCode.LeftAlt) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : 1);
	}

	public void LessLevelGold()
	{
		// Uses the same step sizes as the movement limit and clamps at 0.
		Board.board.Info.LevelGold -= Input.GetKey(KeyCode.LeftAlt) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : 1);
		if (Board.board.Info.LevelGold < 0)
		{
			Board.board.Info.LevelGold = 0;
		}
	}

	public void MoreChests()
	{
		// Extra chests add to the chest objective, so objectives are rebuilt at once.
		Board.board.Info.Chests++;
		UpdateBoardObjectives();
	}

	public void LessChests()
	{
		Board.board.Info.Chests--;
		UpdateBoardObjectives();
	}

	public void MoreMaxChests()
	{
		Board.board.Info.MaxChests++;
	}

	public void LessMaxChests()
	{
		Board.board.Info.MaxChests--;
	}

	/// <summary>
	/// Editing a threshold by hand turns auto-calculate off so FixedUpdate does not overwrite it.
	/// Step: LeftControl 100, else LeftShift 10, else LeftAlt 1000, else 1.
	/// </summary>
	public void Plus1Star()
	{
		Board.board.Info.AutoCalculateScore = false;
		Board.board.Info.Star1Score += Input.GetKey(KeyCode.LeftControl) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : (Input.GetKey(KeyCode.LeftAlt) ? 1000 : 1));
	}

	public void Plus2Star()
	{
		Board.board.Info.AutoCalculateScore = false;
		Board.board.Info.Star2Score += Input.GetKey(KeyCode.LeftControl) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : (Input.GetKey(KeyCode.LeftAlt) ? 1000 : 1));
	}

	public void Plus3Star()
	{
		Board.board.Info.AutoCalculateScore = false;
		Board.board.Info.Star3Score += Input.GetKey(KeyCode.LeftControl) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : (Input.GetKey(KeyCode.LeftAlt) ? 1000 : 1));
	}

	public void Minus1Star()
	{
		Board.board.Info.AutoCalculateScore = false;
		// The same steps subtract here, with no lower bound.
		Board.board.Info.Star1Score -= Input.GetKey(KeyCode.LeftControl) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : (Input.GetKey(KeyCode.LeftAlt) ? 1000 : 1));
	}

	public void Minus2Star()
	{
		Board.board.Info.AutoCalculateScore = false;
		Board.board.Info.Star2Score -= Input.GetKey(KeyCode.LeftControl) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : (Input.GetKey(KeyCode.LeftAlt) ? 1000 : 1));
	}

	public void Minus3Star()
	{
		Board.board.Info.AutoCalculateScore = false;
		Board.board.Info.Star3Score -= Input.GetKey(KeyCode.LeftControl) ? 100 : (Input.GetKey(KeyCode.LeftShift) ? 10 : (Input.GetKey(KeyCode.LeftAlt) ? 1000 : 1));
	}

	/// <summary>
	/// Flips auto-calculate and sets the checkbox at once; FixedUpdate also keeps the checkbox in
	/// sync on every step.
	/// </summary>
	public void ChangeAutoCalculate()
	{
		Board.board.Info.AutoCalculateScore = !Board.board.Info.AutoCalculateScore;
		cbAutoCalculate.isOn = Board.board.Info.AutoCalculateScore;
	}
}

/// <summary>
/// Serializable snapshot of one tab: its position, flags, specials and token. The parameterless
/// constructor lets the serializer create empty records before filling them.
/// </summary>
[Serializable]
public class BoardTabSave
{
	public int Coluna;
	public bool EmptyAtStart;
	public int Linha;
	public bool NoSpawn;
	public TipoToken TipoToken;
	public int IDToken;
	public int TokenSpecial;
	public int TokenSpecial2;
	public string PresoPattern = "";
	public string Token = "";

	public BoardTabSave()
	{
	}

	/// <summary>
	/// Copies the tab's layout state. Token fields are filled only when a token exists; otherwise
	/// TipoToken keeps its default and the strings stay empty.
	/// </summary>
	public BoardTabSave(BoardTab _tab)
	{
		Linha = _tab.Linha;
		Coluna = _tab.Coluna;
		NoSpawn = _tab.NoSpawn;
		EmptyAtStart = _tab.Emptyatstart;
		TokenSpecial = _tab.TokenSpecial;
		TokenSpecial2 = _tab.TokenSpecial2;
		if (_tab.Token)
		{
			TipoToken = _tab.Token.Info.TipoToken;
			if (_tab.Token.Info.TipoToken == global::TipoToken.Token && _tab.Token.tokenname != "")
			{
				// The numeric ID is whatever follows "token" in the name, so "token3" gives 3. A
				// name with other characters left over would make int.Parse throw.
				IDToken = int.Parse(_tab.Token.tokenname.Replace("token", ""));
			}
			if (TipoToken == global::TipoToken.Token)
			{
				// Only ordinary tokens store a sprite name; other types are rebuilt from TipoToken
				// alone.
				Token = _tab.Token.tokenSprite.sprite.name;
			}
			PresoPattern = _tab.Token.PresoPattern;
		}
	}

	/// <summary>
	/// Copies the record onto the tab, then lets the tab build itself from the record through Init.
	/// </summary>
	public void Load(BoardTab _tab)
	{
		_tab.Linha = Linha;
		_tab.Coluna = Coluna;
		_tab.NoSpawn = NoSpawn;
		_tab.Emptyatstart = EmptyAtStart;
		_tab.TokenSpecial = TokenSpecial;
		_tab.TokenSpecial2 = TokenSpecial2;

		// Outside the editor, the key is level, column and row joined by underscores, for example
		// "4_2_7". When that key is in GoldCollected, this record's TokenSpecial is zeroed before
		// Init receives it. The tab's own field was already copied above.
		if (!Board.board.EditorMode && TokenSpecial > 0 && Main.main.Player.SaveData.GoldCollected.Contains(Main.main.Player.SaveData.Level + "_" + Coluna + "_" + Linha))
		{
			TokenSpecial = 0;
		}
		_tab.Init(Board.board, this);
	}
}
