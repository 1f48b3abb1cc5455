// The level editor scene: the board in editor mode, BoardEditor with its labels, tool buttons, token
// toggles and level settings buttons; the objectives, load and save dialogs and the slot button
// prefabs; and the script commands that pick a tool and point at or drag over board tabs.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The editor scene, its slot prefabs, and the tool, tab and stroke script commands.
    /// </summary>
    static class EditorScene
    {
        /// <summary>
        /// There are 17 tools. Each becomes an image with the same name and sprite, and a click on
        /// it calls SetOperation.
        /// </summary>
        const string Tools = "btTab btSpecial1 btCrystal btIce btLava btChest btVirus btMetal btNoSpawn btEmpty btStone btChain btPotion btBomb btToken btRocketLeftRight btRocketUpDown";
        /// <summary>
        /// There are 19 labels. Each must be a public BoardEditor field with exactly this name;
        /// otherwise GetField returns null and Build fails at SetValue.
        /// </summary>
        const string Labels = "labelAvailableTokens labelBackground labelLevelName labelSize label1Star label2Star label3Star labelIce labelMetal labelLava labelVirus labelStone labelChain labelBox labelSpecial labelMovimentsLimitValue labelChestQtde labelChestQtdeLevel labelChestMax";

        public static void Register(GameHost host)
        {
            Engine.RegisterScene("editor", Build);
            // Both slot prefabs share Slot, and the flag picks the handler.
            Ui.Prefab("Prefabs/prefab_LoadLevelButton", p => Slot(p, true));
            Ui.Prefab("Prefabs/prefab_SaveLevelButton", p => Slot(p, false));
            // "tool NAME" sends a click straight to the named object through ExecuteEvents. The
            // click is skipped while host.UiBlocked, and one frame runs either way.
            host.Commands["tool"] = a =>
            {
                var go = host.Find(a[0]);
                Engine.MouseOver = null;
                if (!host.UiBlocked) ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { pointerEnter = go }, ExecuteEvents.pointerClickHandler);
                host.Frames(1);
            };
            // "tab C R" rests the pointer on that tab, or off the board when the arguments are
            // missing, and then runs a frame.
            host.Commands["tab"] = a => { Over(a, 0); host.Frames(1); };
            host.Commands["stroke"] = a =>
            {
                // "stroke B C R [C2 R2]" uses mouse button B, starts at tab (C,R), and ends there
                // too unless C2 and R2 are given.
                int b = int.Parse(a[0]), c = int.Parse(a[1]), r = int.Parse(a[2]), c2 = a.Length > 3 ? int.Parse(a[3]) : c, r2 = a.Length > 3 ? int.Parse(a[4]) : r;
                Over(a, 1); host.Frames(1);
                host.Mouse(b, true);
                // Each step moves column and row one toward the end together, so diagonal steps
                // come first. For example, "stroke 0 0 0 3 1" presses over (0,0), runs frames over
                // (1,1), (2,1) and (3,1), then releases.
                while (c != c2 || r != r2)
                {
                    c += Math.Sign(c2 - c); r += Math.Sign(r2 - r);
                    Over(new[] { c + "", r + "" }, 0); host.Frames(1);
                }
                host.Mouse(b, false);
            };
        }

        /// <summary>Puts the pointer over the tab at column a[i], row a[i+1] (its collider is on in the editor); off the board without them.</summary>
        static void Over(string[] a, int i)
        {
            // Tabs is indexed column first, then row.
            var tab = a.Length > i + 1 ? Board.board.Tabs[int.Parse(a[i]), int.Parse(a[i + 1])] : null;
            // A missing or destroyed tab, or one whose collider is off, leaves the pointer over
            // nothing.
            Engine.MouseOver = tab && tab.GetComponent<Collider>().enabled ? tab.gameObject : null;
        }

        /// <summary>A level slot button of the load or save dialog: its name is the level number.</summary>
        static void Slot(GameObject p, bool load)
        {
            p.AddComponent<Image>();
            var s = p.AddComponent<ButtonSaveLoad>();
            // The load slot calls LoadLevel and the save slot calls SaveOk, both as persistent
            // listeners.
            p.AddComponent<Button>().onClick.AddPersistentListener(load ? s.LoadLevel : s.SaveOk);
            Ui.Text3D("label", p.transform);
        }

        /// <summary>A pointer-click EventTrigger entry on the object, as the inspector adds one.</summary>
        static EventTrigger.TriggerEvent Clicked(GameObject go)
        {
            // Each call adds a new EventTrigger to the object and returns the entry's callback, so
            // the caller can attach a listener.
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            go.AddComponent<EventTrigger>().triggers.Add(entry);
            return entry.callback;
        }

        static void Build()
        {
            // The pool must exist before the board is built.
            BoardItems.CreatePool();
            var board = Ui.AddObj<Board>("Board", null);
            board.EditorMode = true;
            board.Info = new BoardInfo();
            board.Configuration = new BoardConfiguration();
            board.Objectives = new BoardObjectives();
            board.TokenSprites = BoardItems.TokenSprites();
            board.CameraBackground = Ui.AddObj<Camera>("CameraBackground", null);
            var e = board.Editor = Ui.AddObj<BoardEditor>("BoardEditor", null);
            e.Board = board;
            var panel = Ui.Obj("Panel", e.transform).transform;
            // Each label is made under Panel and assigned by reflection to the field of the same
            // name.
            foreach (var n in Labels.Split(' ')) typeof(BoardEditor).GetField(n).SetValue(e, Ui.Text3D(n, panel));
            GameObject Token(int i) => Ui.Sprite2D("LevelToken" + i, panel).gameObject;
            // Only six level token slots are made, although seven token sprites exist.
            e.LevelTokens = new BoardEditorLevelTokens { Token1 = Token(1), Token2 = Token(2), Token3 = Token(3), Token4 = Token(4), Token5 = Token(5), Token6 = Token(6) };

            var c = Ui.Add<Canvas>("Canvas", null).transform;
            var tools = Ui.Node("Tools", c).transform;
            foreach (var n in Tools.Split(' ')) Clicked(Ui.Image(n, tools, n).gameObject).AddPersistentListener(e.SetOperation);
            // The token set: toggles named by token sprite; a click flips one, then the editor reads them all.
            e.AvailableTokens = Ui.Node("AvailableTokens", c);
            // token01 to token04 start on, and token05 to token07 start off.
            for (int i = 1; i <= 7; i++) Clicked(Ui.Toggle("token0" + i, e.AvailableTokens.transform, i <= 4).gameObject).AddPersistentListener(e.SetAvailableTokens);
            Ui.Button("btAvailableTokens", c, e.ShowHideAvailableTokens);
            // Auto-calculate starts on. Its click goes through an EventTrigger to
            // ChangeAutoCalculate.
            e.cbAutoCalculate = Ui.Toggle("cbAutoCalculate", c, true);
            Clicked(e.cbAutoCalculate.gameObject).AddPersistentListener(e.ChangeAutoCalculate);

            // These four buttons are also kept on the editor as GameObjects.
            e.btNew = Ui.Button("btNew", c, e.EditorNew).gameObject;
            e.btNext = Ui.Button("btNext", c, e.NextLevel).gameObject;
            e.btPrior = Ui.Button("btPrior", c, e.PriorLevel).gameObject;
            e.btSave = Ui.Button("btSave", c, e.Save).gameObject;
            Ui.Button("btSaveAs", c, e.SaveAs);
            Ui.Button("btLoad", c, e.Load);
            Ui.Button("btPlay", c, e.Play);
            Ui.Button("btObjectives", c, e.ShowObjectives);
            Ui.Button("btNextBackground", c, e.NextBackground);
            Ui.Button("btPriorBackground", c, e.PriorBackground);
            Ui.Button("btMoreMoves", c, e.MoreMovimentsLimit);
            Ui.Button("btLessMoves", c, e.LessMoviments);
            Ui.Button("btMoreGold", c, e.MoreLevelGold);
            Ui.Button("btLessGold", c, e.LessLevelGold);
            Ui.Button("btMoreChests", c, e.MoreChests);
            Ui.Button("btLessChests", c, e.LessChests);
            Ui.Button("btMoreMaxChests", c, e.MoreMaxChests);
            Ui.Button("btLessMaxChests", c, e.LessMaxChests);
            Ui.Button("btPlus1Star", c, e.Plus1Star);
            Ui.Button("btPlus2Star", c, e.Plus2Star);
            Ui.Button("btPlus3Star", c, e.Plus3Star);
            Ui.Button("btMinus1Star", c, e.Minus1Star);
            Ui.Button("btMinus2Star", c, e.Minus2Star);
            Ui.Button("btMinus3Star", c, e.Minus3Star);

            var objectives = Ui.Dialog<EditorLevelObjectives>("dialogObjectives", c);
            e.dialogObjectives = objectives.gameObject;
            // One entry per BoardObjectiveType value, in Enum.GetValues order. Each is an image
            // named after the value, with a fresh BoardObjective, a label and plus and minus
            // buttons.
            objectives.Objectives = Enum.GetValues(typeof(BoardObjectiveType)).Cast<BoardObjectiveType>().Select(k =>
            {
                var o = Ui.Image(k.ToString(), objectives.transform).gameObject.AddComponent<EditorBoardObjective>();
                o.ObjectiveType = k;
                o.Objective = new BoardObjective();
                Ui.Text("label", o.transform);
                Ui.Button("btPlus", o.transform, o.Plus);
                Ui.Button("btMinus", o.transform, o.Minus);
                return o.gameObject;
            }).ToArray();
            objectives.GetComponent<Dialog>().EscapeButton = Ui.Button("btClose", objectives.transform, objectives.Close);

            var load = Ui.Dialog<EditorLoadLevel>("formLoad", c);
            load.Buttons = Ui.Node("Buttons", load.transform);
            // The load and save dialogs share the same two blank slot sprites.
            load.base_blue = Sprite.Blank("base_blue");
            load.base_yellow = Sprite.Blank("base_yellow");
            e.formLoad = load.GetComponent<Dialog>();
            // Escape on each dialog calls that dialog's own Close.
            e.formLoad.EscapeButton = Ui.Button("btClose", load.transform, e.formLoad.Close);
            var save = Ui.Dialog<EditorSaveLevel>("formSave", c);
            save.Buttons = Ui.Node("Buttons", save.transform);
            save.base_blue = load.base_blue;
            save.base_yellow = load.base_yellow;
            e.formSave = save.GetComponent<Dialog>();
            e.formSave.EscapeButton = Ui.Button("btClose", save.transform, e.formSave.Close);
        }
    }
}
