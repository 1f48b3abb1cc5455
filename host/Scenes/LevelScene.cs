// The level scene: the board with its cameras, focus marker and crossbow arrows; the level script; the
// HUD (level interface, objectives, score, power-up bar, hero bar) and the dialogs a level opens; the
// objective, hero and background prefabs; and the script commands that point at, click and drag
// board cells, send UI pointer and drag events (a power-up dropped on a cell), raise the two-finger
// gestures and report the board camera.
using System.Linq;
using DarkTonic.MasterAudio;
using DigitalRuby.ThunderAndLightning;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Sets up the level scene. Register ties the name "level" to Build, gives Ui.Prefab the
    /// callbacks that fill the objective, hero and background prefabs, and adds the script commands
    /// to host.Commands. Build then creates the board, the level and the whole HUD.
    /// </summary>
    static class LevelScene
    {
        /// <summary>
        /// Each command gets its script arguments as the string array a. Point only writes
        /// Engine.MouseOver and EventSystem.PointerOverUI, so every command that points runs
        /// host.Frames(1) before pressing, which lets the game see the new hover before the button
        /// changes.
        /// </summary>
        public static void Register(GameHost host)
        {
            Engine.RegisterScene("level", Build);
            // The callback adds LevelObjective to the prefab object p and fills its sprite, 3D
            // label and Completed node with children of p.
            Ui.Prefab("Prefabs/LevelObjective", p =>
            {
                var o = p.AddComponent<LevelObjective>();
                o.ObjectiveSprite = Ui.Image("Sprite", p.transform);
                o.label = Ui.Text3D("label", p.transform);
                o.Completed = Ui.Node("Completed", p.transform, false);
            });
            // Each of the five hero prefabs gets a Hero component whose SpineSkeleton is a
            // SkeletonAnimation on a child named "Spine".
            foreach (var h in new[] { "Knight", "Archer", "Dwarf", "Sorceress", "Warrior" })
                Ui.Prefab("Characters/" + h, p => p.AddComponent<Hero>().SpineSkeleton = Ui.AddObj<SkeletonAnimation>("Spine", p.transform), false);
            for (int i = 1; i <= 7; i++)
            {
                // bk is declared inside the loop body, so each callback captures its own copy. The
                // for loop shares i across iterations, so capturing i would give every later call
                // the value 8. For i = 3 the callback adds a "Background" sprite named bk3.
                string bk = "bk" + i;
                Ui.Prefab("Prefabs/Backgrounds/" + bk, p => Ui.Sprite2D("Background", p.transform, bk), false);
            }
            // point takes a column and a row; with no arguments Point finds no token and the
            // pointer moves off the board.
            host.Commands["point"] = a => { Point(a, 0); host.Frames(1); };
            host.Commands["select"] = a => { Point(a, 0); host.Frames(1); host.Mouse(0, true); host.Mouse(0, false); };
            // The arguments are two cells, e.g. "2 3 2 4": the press lands on the token at column
            // 2, row 3, the pointer moves over column 2, row 4 for a frame, and the release
            // happens there. With only two arguments Point(a, 2) finds no cell, so the release is
            // off the board.
            host.Commands["drag"] = a => { Point(a, 0); host.Frames(1); host.Mouse(0, true); Point(a, 2); host.Frames(1); host.Mouse(0, false); };
            // a[0] names the object host.Find looks up and a[1] names the event; Pointer throws on
            // any other event name.
            host.Commands["ui"] = a => { Pointer(host.Find(a[0]), a[1]); host.Frames(1); };
            // Press on the named UI object, drag it over the token at a cell, release there.
            host.Commands["drop"] = a =>
            {
                // a[0] is the UI object; a[1] and a[2] are the column and row of the target token.
                var go = host.Find(a[0]);
                // Clearing the hover first means the press happens with no board token under the
                // pointer.
                Engine.MouseOver = null;
                Engine.SetMouseButton(0, true);
                // down and begindrag fire in the press frame. The pointer reaches the target cell
                // one frame later, and drag and enddrag fire one more frame after that, while
                // Engine.MouseOver holds the target token.
                Pointer(go, "down");
                Pointer(go, "begindrag");
                host.Frames(1);
                Point(a, 1);
                host.Frames(1);
                Pointer(go, "drag");
                Pointer(go, "enddrag");
                host.Mouse(0, false);
            };
            // If a[0] is "in" this raises a pinch-in; any other value raises a pinch-out. a[1] is
            // the amount, parsed by GameHost.F.
            host.Commands["pinch"] = a => Touch(host, () => { if (a[0] == "in") EasyTouch.RaisePinchIn(GameHost.F(a[1])); else EasyTouch.RaisePinchOut(GameHost.F(a[1])); });
            // a[0] and a[1] are the x and y of the swipe vector, e.g. "swipe2 -50 0" gives (-50,
            // 0).
            host.Commands["swipe2"] = a => Touch(host, () => EasyTouch.RaiseSwipe2Fingers(new Vector2(GameHost.F(a[0]), GameHost.F(a[1]))));
            // Unlike pinch and swipe2, this sets no touch count.
            host.Commands["doubletap"] = a => { EasyTouch.RaiseDoubleTap(); host.Frames(1); };
            host.Commands["camera"] = a =>
            {
                var c = BoardCamera.instance.selectedCamera;
                // The "0.#" format keeps at most one decimal and drops a trailing zero: a size of
                // 384 logs "384" and 341.66 logs "341.7".
                Engine.Log($"board camera: size {c.orthographicSize:0.#}, position ({c.transform.position.x:0.#}, {c.transform.position.y:0.#})");
            };
        }

        /// <summary>A UI pointer event on the object: down, up, enter, exit, begindrag, drag or enddrag.</summary>
        static void Pointer(GameObject go, string e)
        {
            // The event carries Input.mousePosition, so handlers see whatever position the last
            // Point or host command left.
            var d = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            // PointerOverUI is true only while the handler runs. Afterwards it is false, whatever
            // Point had set from the open dialogs.
            EventSystem.PointerOverUI = true;
            switch (e)
            {
                case "down": ExecuteEvents.Execute(go, d, ExecuteEvents.pointerDownHandler); break;
                case "up": ExecuteEvents.Execute(go, d, ExecuteEvents.pointerUpHandler); break;
                case "enter": ExecuteEvents.Execute(go, d, ExecuteEvents.pointerEnterHandler); break;
                case "exit": ExecuteEvents.Execute(go, d, ExecuteEvents.pointerExitHandler); break;
                case "begindrag": ExecuteEvents.Execute(go, d, ExecuteEvents.beginDragHandler); break;
                case "drag": ExecuteEvents.Execute(go, d, ExecuteEvents.dragHandler); break;
                case "enddrag": ExecuteEvents.Execute(go, d, ExecuteEvents.endDragHandler); break;
                // Any other name throws, so a misspelled event fails the command instead of doing
                // nothing.
                default: throw new System.ArgumentException("unknown pointer event " + e);
            }
            EventSystem.PointerOverUI = false;
        }

        /// <summary>A two-finger gesture: two touches down for its frame.</summary>
        static void Touch(GameHost host, System.Action raise)
        {
            // Two touches stay down for the raise and one frame. The count then returns to 0 and a
            // second frame runs, so the next command starts with no touches.
            Engine.TouchCount = 2;
            raise();
            host.Frames(1);
            Engine.TouchCount = 0;
            host.Frames(1);
        }

        /// <summary>Puts the pointer over the token at column a[i], row a[i+1]; off the board without them.</summary>
        static void Point(string[] a, int i)
        {
            // Both a[i] and a[i+1] must be present, or the tab is null. Tabs is indexed [column,
            // row]: a = {"3", "5"} with i = 0 reads Tabs[3, 5]. A non-numeric argument makes
            // int.Parse throw.
            var tab = a.Length > i + 1 ? Board.board.Tabs[int.Parse(a[i]), int.Parse(a[i + 1])] : null;
            // Unity's object-to-bool test is false for a null or destroyed object, so an empty
            // cell or a cell without a token leaves MouseOver null.
            Engine.MouseOver = tab && tab.Token ? tab.Token.gameObject : null;
            // An open dialog's backdrop covers the board: the pointer is over the UI.
            EventSystem.PointerOverUI = global::Dialogs.Modals.Any(d => d && d.gameObject.activeInHierarchy);
        }

        static void Build()
        {
            BoardItems.CreatePool();
            // Created first: Board.Start empties the token list, so it must run before Level.Start fills the board.
            var board = Ui.AddObj<Board>("Board", null);
            board.Info = new BoardInfo();
            board.Configuration = new BoardConfiguration();
            board.TokenSprites = BoardItems.TokenSprites();
            // All three cameras start at orthographic size 384, so the board camera begins at the
            // top of its 300 to 384 zoom range: zooming can lower the size by at most 84.
            board.BoardCamera = Camera("BoardCamera");
            var zoom = board.BoardCamera.gameObject.AddComponent<BoardCamera>();
            zoom.ZoomMin = 300;
            zoom.ZoomMax = 384;
            board.CameraBackground = Camera("CameraBackground");
            board.Foco = Ui.Sprite2D("Foco", board.transform, "foco").gameObject;
            // The focus marker exists from the start, but its renderer is off until something
            // enables it.
            board.Foco.GetComponent<Renderer>().enabled = false;
            board.Arrow1 = Ui.Sprite2D("Arrow1", board.transform, "arrow", false);
            board.Arrow2 = Ui.Sprite2D("Arrow2", board.transform, "arrow", false);
            var level = Ui.AddObj<Level>("Level", null);

            // The canvas sits at the scene root. The LevelInterface under it, through its
            // transform t, parents most of the HUD.
            var canvas = Ui.Add<Canvas>("Canvas", null).transform;
            var li = Ui.Add<LevelInterface>("LevelInterface", canvas);
            var t = li.transform;
            li.CameraInterface = Camera("CameraInterface");
            li.DynamicSoundGroupCreator = Ui.AddObj<DynamicSoundGroupCreator>("SoundGroups", t);
            // This button is a field of Level, not of LevelInterface, and the level-completed
            // Continue button calls the same method.
            level.btBackToEditor = Ui.Button("btBackToEditor", t, level.BackToEditor).gameObject;
            Ui.Button("btMenu", t, li.Menu);
            li.CanvasFront = Ui.Rect("CanvasFront", canvas);
            li.labelLevel = Ui.Text("labelLevel", t);
            // Hidden deactivates the object and returns the component, so the field is set and
            // hidden in one expression.
            li.LevelStartText = Hidden(Ui.Text("LevelStartText", t));
            li.LevelStartImage = Ui.Sprite2D("LevelStartImage", t, "levelstart", false);
            li.labelNoValidMoves = Hidden(Ui.Text("labelNoValidMoves", t, "No valid moves"));
            // The hint arrow is parented to the board, not the canvas.
            li.HintArrow = Ui.AddObj<HintArrow>("HintArrow", board.transform);
            li.HammerBig = Ui.Sprite2D("HammerBig", t, "hammer", false);

            // Left bar: moves, coins and the goals.
            li.leftBar = Ui.Rect("leftBar", t);
            var lb = li.leftBar.transform;
            li.PanelMovements = li.MovementsLeft = li.MovesInterface = Ui.Rect("PanelMovements", lb);
            li.MovementsLeftLabel = Ui.Text("MovementsLeftLabel", li.MovementsLeft);
            li.MovementsLeftLabelExtraMoves = Hidden(Ui.Text("MovementsLeftLabelExtraMoves", li.MovementsLeft));
            li.labelCoin = Ui.Text("labelCoin", lb);
            Ui.Add<LevelObjectives>("Objectives", lb);

            // Right bar: score and stars, power-ups, hero.
            li.rightbar = Ui.Rect("rightBar", t);
            var rb = li.rightbar.transform;
            // This AnimatedValue is also LevelScore.CurrentScore below, so both hold one score
            // label.
            li.labelScore = Ui.Add<AnimatedValue>("Score", rb);
            li.labelScore.label = Ui.Text("labelScore", li.labelScore.transform);
            var score = Ui.Add<LevelScore>("PanelScore", rb);
            li.PanelScore = (RectTransform)score.transform;
            score.CurrentScore = li.labelScore;
            score.ProgressBar = Ui.Image("ProgressBar", score.transform);
            score.ScoreHelp = Ui.Group("ScoreHelp", score.transform);
            score.Star1 = Star("Star1", score.transform);
            score.Star2 = Star("Star2", score.transform);
            score.Star3 = Star("Star3", score.transform);
            score.Star1Help = Star("Star1Help", score.ScoreHelp.transform);
            score.Star2Help = Star("Star2Help", score.ScoreHelp.transform);
            score.Star3Help = Star("Star3Help", score.ScoreHelp.transform);
            score.labelScore1 = Ui.Text("labelScore1", score.ScoreHelp.transform);
            score.labelScore2 = Ui.Text("labelScore2", score.ScoreHelp.transform);
            score.labelScore3 = Ui.Text("labelScore3", score.ScoreHelp.transform);
            PowerUpBar(li, rb, (RectTransform)canvas);
            li.HeroBar = HeroBar(rb);

            Dialogs(li, level, t);
        }

        static T Hidden<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }

        static Camera Camera(string name)
        {
            var c = Ui.AddObj<Camera>(name, null);
            c.orthographicSize = 384;
            return c;
        }

        /// <summary>A star image inside its own frame (the code tweens the frame).</summary>
        static Image Star(string name, Transform parent) => Ui.Image(name, Ui.Node(name + "Frame", parent).transform, "star");

        /// <summary>
        /// The four slots are built in the order Sword, Mace, Hammer, Staff and appended to
        /// LevelPowerUpList in that order. Each sprite is named from the lower-cased kind, e.g.
        /// Sword gives "powerup_sword".
        /// </summary>
        static void PowerUpBar(LevelInterface li, Transform parent, RectTransform canvas)
        {
            var bar = Ui.Add<LevelPowerUpBar>("PowerUpBar", parent);
            bar.Help = Ui.Group("Help", bar.transform, false);
            bar.HelpDescription = Ui.Text("HelpDescription", bar.Help.transform);
            foreach (var kind in new[] { LevelPowerUps.Sword, LevelPowerUps.Mace, LevelPowerUps.Hammer, LevelPowerUps.Staff })
            {
                var s = Ui.Add<LevelPowerUp>("PowerUp_" + kind, bar.transform);
                var st = s.transform;
                s.PowerUp = kind;
                s.Sprite = Sprite.Blank("powerup_" + kind.ToString().ToLower());
                s.PowerToFillBase = Ui.Image("PowerToFillBase", st);
                s.PowerFill = Ui.Image("PowerFill", st, "powerfill");
                s.PowerToFill = Ui.Image("PowerToFill", st);
                s.PowerGlow = Ui.Image("PowerGlow", st);
                // ItemSprite sits inside an "Item" node, and ItemSpriteRect is its own transform
                // cast to RectTransform.
                s.ItemSprite = Ui.Image("ItemSprite", Ui.Node("Item", st).transform);
                s.ItemSpriteRect = (RectTransform)s.ItemSprite.transform;
                s.GameCanvas = canvas;
                s.btUpgrade = Ui.Button("btUpgrade", st, s.Upgrade).gameObject;
                s.labelLevel = Ui.Text("PowerLevel", Ui.Node("Level", st).transform);
                s.labelFillValue = Ui.Text("labelFillValue", st);
                s.Raio = Ui.AddObj<LightningBoltShapeSphereScript>("Raio", st);
                s.PadLock = Ui.Rect("PadLock", st);
                bar.LevelPowerUpList.Add(s);
                // Only the Sword slot's upgrade button goes to the interface as btUpgradePowerUp1,
                // and only the Hammer slot's item image becomes HammerSmallImage.
                if (kind == LevelPowerUps.Sword) li.btUpgradePowerUp1 = (RectTransform)s.btUpgrade.transform;
                if (kind == LevelPowerUps.Hammer) li.HammerSmallImage = s.ItemSprite;
            }
        }

        /// <summary>
        /// The skill button sits in one group with its fill and glow images. SkillUse holds the
        /// description group and the remaining-count label, whose SkillQtde node is created with
        /// false.
        /// </summary>
        static HeroBar HeroBar(Transform parent)
        {
            var hb = Ui.Add<HeroBar>("HeroBar", parent);
            var t = hb.transform;
            hb.btSkillGroup = Ui.Group("SkillGroup", t);
            hb.btSkillFill = Ui.Image("btSkillFill", hb.btSkillGroup.transform);
            hb.btSkillGlow = Ui.Image("btSkillGlow", hb.btSkillGroup.transform);
            hb.btSkill = Ui.Button("btSkill", hb.btSkillGroup.transform, hb.UseSkill);
            hb.SkillUse = Ui.Rect("SkillUse", t);
            hb.btSkillGroupUse = Ui.Group("SkillGroupUse", hb.SkillUse);
            hb.SkillDescription = Ui.Text("SkillDescription", hb.btSkillGroupUse.transform);
            hb.SkillQtdeLeft = Ui.Text("SkillQtdeLeft", Ui.Node("SkillQtde", hb.SkillUse, false).transform);
            return hb;
        }

        /// <summary>
        /// The hero-unlocked and power-up-unlocked dialogs hold the same parts: a text, the five heroes, an
        /// arrow and OK. Their backdrop lets clicks through to the skill button or slot the arrow points at,
        /// which closes them.
        /// </summary>
        static T Unlocked<T>(string name, Transform parent) where T : Component
        {
            var form = Ui.Dialog<T>(name, parent);
            form.GetComponent<Dialog>().BlackCanvasGroup.blocksRaycasts = false;
            // dynamic lets one body set labelText, Hero_01 to Hero_05, Arrow and Close on both
            // dialog types. These members are bound at run time, so a type lacking one throws a
            // RuntimeBinderException when the scene is built, or, for Close, when OK is clicked.
            dynamic f = form;
            f.labelText = Ui.Text("labelText", form.transform);
            var h = Heroes(form.transform);
            f.Hero_01 = h[0]; f.Hero_02 = h[1]; f.Hero_03 = h[2]; f.Hero_04 = h[3]; f.Hero_05 = h[4];
            f.Arrow = Ui.Image("Arrow", form.transform, "arrow");
            form.GetComponent<Dialog>().OkButton = Ui.Button("btOk", form.transform, () => f.Close());
            return form;
        }

        /// <summary>
        /// Makes five images named Hero_01 to Hero_05 with sprites hero_01 to hero_05 and returns
        /// their GameObjects in that order.
        /// </summary>
        static GameObject[] Heroes(Transform parent) => Enumerable.Range(1, 5).Select(i => Ui.Image("Hero_0" + i, parent, "hero_0" + i).gameObject).ToArray();

        static void Dialogs(LevelInterface li, Level level, Transform t)
        {
            var lc = Ui.Dialog<formLevelCompleted>("formLevelCompleted", t);
            var ct = lc.transform;
            lc.Star1 = Ui.Rect("Star1", Ui.Node("Star1Frame", ct).transform);
            lc.Star2 = Ui.Rect("Star2", Ui.Node("Star2Frame", ct).transform);
            lc.Star3 = Ui.Rect("Star3", Ui.Node("Star3Frame", ct).transform);
            lc.labelScore = Ui.Text("lbScore", ct);
            lc.lbTime = Ui.Text("lbTime", ct);
            lc.lbMoves = Ui.Text("lbMoves", ct);
            lc.lbRemainingMoves = Ui.Text("lbRemainingMoves", Ui.Node("RemainingMoves", ct).transform);
            // The five ObjectiveCompleted slots are named Objective1 to Objective5, each with a
            // sprite and a quantity label.
            lc.Objectives = Enumerable.Range(1, 5).Select(i =>
            {
                var o = Ui.Add<ObjectiveCompleted>("Objective" + i, ct);
                o.spriteObjective = Ui.Image("Sprite", o.transform);
                o.labelQtde = Ui.Text("labelQtde", o.transform);
                return o;
            }).ToArray();
            li.formLevelCompleted = lc.GetComponent<Dialog>();
            // Continue is both the dialog's OkButton and lc.btContinue.
            li.formLevelCompleted.OkButton = Ui.Button("btContinue", ct, level.BackToEditor);
            lc.btContinue = li.formLevelCompleted.OkButton.gameObject;

            var help = li.formHelp = Ui.Dialog<formHelp>("formHelp", t);
            var ht = help.transform;
            help.labelHelp = Ui.Text("labelHelp", ht);
            // The help dialog takes Image components, so each GameObject from Heroes is mapped to
            // its Image.
            var heroes = Heroes(ht).Select(h => h.GetComponent<Image>()).ToArray();
            help.Hero1 = heroes[0]; help.Hero2 = heroes[1]; help.Hero3 = heroes[2]; help.Hero4 = heroes[3]; help.Hero5 = heroes[4];
            help.ShowHelp = Ui.Toggle("ShowHelp", ht, true);
            help.GetComponent<Dialog>().OkButton = Ui.Button("btOk", ht, help.CloseHelp);
            li.ArrowHelp = Ui.Add<ArrowHelp>("ArrowHelp", ht, false);
            // The movement and coin help panels hang from the interface transform t, not from the
            // help dialog, and are created with false.
            li.PanelHelpMovements = Ui.Rect("PanelHelpMovements", t, false);
            li.MovementsLeftLabelHelp = Ui.Text("MovementsLeftLabelHelp", li.PanelHelpMovements);
            li.PanelHelpCoin = Ui.Rect("PanelHelpCoin", t, false);
            li.labelCoinHelp = Ui.Text("labelCoinHelp", li.PanelHelpCoin);

            li.FormHeroUnlocked = Unlocked<HeroUnlocked>("formHeroUnlocked", t);
            li.formPowerUpUnlocked = Unlocked<PowerUpUnlocked>("formPowerUpUnlocked", t);

            var up = li.formUpgradePowerUp = Ui.Dialog<PowerUpUpgrade>("formUpgradePowerUp", t);
            var ut = up.transform;
            up.btBuy = (RectTransform)Ui.Button("btBuy", ut, up.Buy).transform;
            up.labelTitle = Ui.Text("labelTitle", ut);
            up.labelTitle2 = Ui.Text("labelTitle2", ut);
            up.labelDescription = Ui.Text("labelDescription", ut);
            up.labelPrice = Ui.Text("labelPrice", ut);
            up.labelLevel = Ui.Text("labelLevel", ut);
            up.Coin = Ui.Rect("Coin", ut);
            up.NeedMoreCoins = Ui.Rect("NeedMoreCoins", ut, false);
            Ui.Text("label", up.NeedMoreCoins, "Need more coins");
            up.Raio = Ui.AddObj<LightningBoltShapeSphereScript>("Raio", ut);
            up.Image = Ui.Image("Image", ut);
            up.ImageFill = Ui.Image("ImageFill", ut);
            var ud = up.GetComponent<Dialog>();
            // The close button is the upgrade dialog's Escape button and closes it.
            ud.EscapeButton = Ui.Button("btClose", ut, ud.Close);

            // formOutOfMoves is created under the name formNoMovesLeft, and the interface keeps
            // its Dialog.
            var om = Ui.Dialog<formOutOfMoves>("formNoMovesLeft", t);
            om.btBuy = Ui.Button("btBuy", om.transform, om.Buy).gameObject;
            om.Coin = Ui.Node("Coin", om.transform);
            om.NeedMoreCoins = Ui.Node("NeedMoreCoins", om.transform, false);
            Ui.Text("label", om.NeedMoreCoins.transform, "Need more coins");
            li.formNoMovesLeft = om.GetComponent<Dialog>();
            li.formNoMovesLeft.EscapeButton = Ui.Button("btClose", om.transform, li.formNoMovesLeft.Close);

            var bonus = li.formHelpBonusPowerUp = Ui.Dialog<Dialog>("formHelpBonusPowerUp", t);
            bonus.OkButton = Ui.Button("btOk", bonus.transform, bonus.Close);
            // Resume is the menu's Escape button and closes it. Restart, map, options and main
            // menu go to LevelInterface methods.
            var menu = li.formMenu = Ui.Dialog<formMenu>("formMenu", t).GetComponent<Dialog>();
            menu.EscapeButton = Ui.Button("btResume", menu.transform, menu.Close);
            Ui.Button("btRestart", menu.transform, li.RestartLevel);
            Ui.Button("btMap", menu.transform, li.BackToMap);
            Ui.Button("btOptions", menu.transform, li.ShowOptions);
            Ui.Button("btMainMenu", menu.transform, li.MainMenu);

            var ys = li.Ysellian = Ui.Add<Ysellian>("Ysellian", t, false);
            ys.Sprite2 = Ui.AddObj<_2dxFX_DesintegrationFX>("Sprite", ys.transform, false);
            ys.Spine2 = Ui.AddObj<SkeletonAnimation>("Spine", ys.transform, false);
            // This dialog is made under the interface transform t, beside the Ysellian object
            // rather than inside it; its OK calls Ysellian.Hide.
            ys.Dialog = Ui.Dialog<Dialog>("YsellianDialog", t);
            ys.label = Ui.Text("label", ys.Dialog.transform);
            ys.Dialog.OkButton = Ui.Button("btOk", ys.Dialog.transform, ys.Hide);
        }
    }
}
