// The host's scripted input, one event a line (README lists them): waits, keys, clicks on named
// buttons and toggles, typing into named fields, sliders, the pointer over board cells, and "print",
// which shows what a player would see. Scenes add their own commands to Commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public sealed partial class GameHost
    {
        /// <summary>Commands by name; each gets the words after the name.</summary>
        public readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>();

        public void RunScript(TextReader script)
        {
            string line;
            while (!Engine.QuitRequested && (line = script.ReadLine()) != null) Run(line);
        }

        public void Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var args = words.Skip(1).ToArray();
            switch (words[0])
            {
                case "wait": Seconds(F(args[0])); break;
                case "frames": Frames(int.Parse(args[0])); break;
                case "key": Key(args[0]); break;
                case "keydown": Engine.SetKey(ParseKey(args[0]), true); Frames(1); break;
                case "keyup": Engine.SetKey(ParseKey(args[0]), false); Frames(1); break;
                case "click": Click(string.Join(" ", args)); break;
                case "tap": Mouse(0, true); Mouse(0, false); break;
                case "mouse": Mouse(int.Parse(args[0]), args[1] == "down"); break;
                case "type": Type(args[0], string.Join(" ", args.Skip(1))); break;
                case "toggle": SetToggle(args[0], args.Length < 2 || args[1] == "on"); break;
                case "slider": SetSlider(args[0], F(args[1])); break;
                case "print": Engine.Log(Screen()); break;
                case "focus": Focus(args[0] == "on"); break;
                case "quit": Application.Quit(); break;
                default:
                    if (!Commands.TryGetValue(words[0], out var command)) throw new ArgumentException("unknown script command: " + line);
                    command(args);
                    break;
            }
        }

        public static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        static KeyCode ParseKey(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

        /// <summary>Presses a key for one frame, then releases it.</summary>
        public void Key(string name)
        {
            var k = ParseKey(name);
            Engine.SetKey(k, true); Frames(1);
            Engine.SetKey(k, false); Frames(1);
        }

        /// <summary>
        /// The active object with that name (or path suffix "a/b"); when several match, the one in the
        /// top open dialog, else the last one found.
        /// </summary>
        public GameObject Find(string name)
        {
            var matches = Engine.LiveObjects().Where(g => g.activeInHierarchy && PathEndsWith(g.transform, name)).ToList();
            if (matches.Count == 0) throw new ArgumentException("no active object named " + name);
            if (matches.Count > 1 && Dialogs.Modals.Count > 0)
            {
                var top = Dialogs.Modals[Dialogs.Modals.Count - 1];
                var inTop = matches.LastOrDefault(g => top && g.transform.IsChildOf(top.transform));
                if (inTop != null) return inTop;
            }
            return matches[matches.Count - 1];
        }

        static bool PathEndsWith(Transform t, string path)
        {
            foreach (var part in path.Split('/').Reverse())
            {
                if (t == null || t.name != part) return false;
                t = t.parent;
            }
            return true;
        }

        /// <summary>True while the game's UI blocker covers the screen: clicks on UI are swallowed.</summary>
        public bool UiBlocked => Main.main && Main.main.BlockUI && Main.main.BlockUI.gameObject.activeInHierarchy;

        /// <summary>A left click on a named button or toggle (or anything with a pointer-click handler).</summary>
        public void Click(string name)
        {
            var go = Find(name);
            if (UiBlocked) { Engine.Log("(click on " + name + " blocked by the UI blocker)"); Frames(1); return; }
            // An open dialog's backdrop takes the clicks on what lies behind it, unless it lets them through.
            var top = Dialogs.Modals.LastOrDefault(d => d.gameObject.activeInHierarchy);
            bool through = top && top.BlackCanvasGroup && !top.BlackCanvasGroup.blocksRaycasts;
            if (top && !through && !go.transform.IsChildOf(top.transform)) { Engine.Log("(click on " + name + " refused: behind the dialog " + top.name + ")"); Frames(1); return; }
            EventSystem.PointerOverUI = true;
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Frames(1);
            EventSystem.PointerOverUI = false;
        }

        /// <summary>The player's window losing or getting focus: OnApplicationFocus to the active objects.</summary>
        public void Focus(bool on) { Engine.Broadcast("OnApplicationFocus", on); Frames(1); }

        /// <summary>Presses or releases a mouse button for a frame (OnMouse* go to Engine.MouseOver).</summary>
        public void Mouse(int button, bool down) { Engine.SetMouseButton(button, down); Frames(1); }

        public void Type(string name, string text)
        {
            var field = Find(name).GetComponent<TMP_InputField>();
            field.text = text;
            Frames(1);
        }

        public void SetToggle(string name, bool on) { Find(name).GetComponent<Toggle>().isOn = on; Frames(1); }
        public void SetSlider(string name, float value) { Find(name).GetComponent<Slider>().value = value; Frames(1); }

        /// <summary>What a player would see: the scene, the open dialogs, active texts, and the board grid.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== scene " + Engine.ActiveScene + (Dialogs.Modals.Count > 0 ? "; dialogs: " + string.Join(", ", Dialogs.Modals.Where(d => d).Select(d => d.name)) : ""));
            foreach (var t in Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<TMP_Text>()))
            {
                var shown = t.text.Length > t.maxVisibleCharacters ? t.text.Substring(0, Math.Max(0, t.maxVisibleCharacters)) : t.text;
                if (t.enabled && !string.IsNullOrWhiteSpace(shown)) sb.AppendLine("  " + t.name + ": " + shown.Replace("\n", " / "));
            }
            if (Board.board && Board.board.Tabs != null) sb.Append(BoardGrid());
            if (HintArrow.instance && HintArrow.instance.gameObject.activeInHierarchy) sb.AppendLine(Hint(HintArrow.instance.transform));
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// One line a row: each visible cell shows its token (01..07 plain tokens, C chest, X crystal,
        /// S stone, L lava, T thing, I ice, P1/P2a/P2b/P3 power-ups, + chain lock), "." when empty.
        /// </summary>
        public static string BoardGrid()
        {
            var b = Board.board;
            var sb = new StringBuilder();
            for (int r = 0; r < b.Tabs.GetLength(1); r++)
            {
                var row = new StringBuilder();
                bool any = false;
                for (int c = 0; c < b.Tabs.GetLength(0); c++)
                {
                    var tab = b.Tabs[c, r];
                    string cell = "   ";
                    if (tab && tab.Visible)
                    {
                        any = true;
                        cell = tab.Token ? Code(tab.Token).PadRight(3) : ".  ";
                    }
                    row.Append(cell);
                }
                if (any) sb.AppendLine("  |" + row.ToString().TrimEnd());
            }
            return sb.ToString();
        }

        /// <summary>The hint arrow: the cell of the token it stands on (the nearest) and the way it points.</summary>
        static string Hint(Transform arrow)
        {
            var b = Board.board;
            var cells = from c in Enumerable.Range(0, b.Tabs.GetLength(0)) from r in Enumerable.Range(0, b.Tabs.GetLength(1))
                        where b.Tabs[c, r] && b.Tabs[c, r].Token select (c, r, d: Vector3.Distance(b.Tabs[c, r].Token.transform.position, arrow.position));
            var (col, row, _) = cells.OrderBy(x => x.d).First();
            var way = new[] { "right", "up", "left", "down" }[(int)Math.Round(arrow.eulerAngles.z / 90f) % 4];
            return "  hint arrow: " + col + " " + row + " " + way;
        }

        static string Code(Token t)
        {
            string s;
            switch (t.Info.TipoToken)
            {
                case TipoToken.Token: s = t.tokenname.Replace("token", ""); break;
                case TipoToken.Chest: s = "C"; break;
                case TipoToken.Box: s = "X"; break;
                case TipoToken.Stone: s = "S"; break;
                case TipoToken.Lava: s = "L"; break;
                case TipoToken.Thing: s = "T"; break;
                case TipoToken.Ice: s = "I"; break;
                case TipoToken.OnboardPowerUp01: s = "P1"; break;
                case TipoToken.OnboardPowerUp02a: s = "P2a"; break;
                case TipoToken.OnboardPowerUp02b: s = "P2b"; break;
                case TipoToken.OnboardPowerUp03: s = "P3"; break;
                default: s = "?"; break;
            }
            return t.PresoPattern != "" ? s + "+" : s;
        }
    }
}
