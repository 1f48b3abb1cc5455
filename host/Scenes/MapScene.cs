// The world map scene: the Map with its level buttons 1..100 and its buttons and dialogs (story
// dialog, quests, menu, hero selection with its unlock notice, new hero, the villain, the hero
// ending, demo ended, the remove-ads frame); the prefabs the map loads (Prefabs/Map/LevelGoal,
// Characters/Map/*); and the empty credits scene. Script command: `levels`.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the world map. Register ties "map" to Build and "credits" to a builder that creates
    /// nothing, gives Ui.Prefab the goal and map-hero callbacks, and adds the levels command.
    /// </summary>
    static class MapScene
    {
        /// <summary>The goal icons HeroSelection looks up by name.</summary>
        static readonly string[] GoalSprites = { "token01", "token02", "token03", "token04", "token05", "token06", "token07", "chest_closed", "chain", "crystal", "ice_01", "lava_01", "metal1", "stone_01", "thing_01" };

        public static void Register(GameHost host)
        {
            Engine.RegisterScene("map", Build);
            Engine.RegisterScene("credits", () => { });
            Ui.Prefab("Prefabs/Map/LevelGoal", p =>
            {
                Ui.Image("Back", p.transform);
                Ui.Image("Goal", p.transform);
                Ui.Text("Qtde", p.transform);
            });
            // The map hero prefabs' callback adds nothing to them.
            foreach (var hero in new[] { "Knight", "Archer", "Dwarf", "Sorceress", "Warrior" }) Ui.Prefab("Characters/Map/" + hero, p => { });
            // The level buttons up to two past the unlocked level: state (sprite) and stars, e.g. "3:open**".
            host.Commands["levels"] = args =>
            {
                // The listed levels run up to two past the unlocked one, capped at 100: an
                // UnlockedLevel of 5 lists 1 to 7, and 99 or more lists 1 to 100.
                int last = Mathf.Min(100, Main.main.Player.SaveData.UnlockedLevel + 2);
                var shown = UnityEngine.Object.FindObjectsOfType<MapLevel>().Where(l => l.Level <= last).OrderBy(l => l.Level);
                // Each entry is the level, its sprite name with "level_" removed (level_locked
                // gives locked), and one star for each active Star object.
                Engine.Log("levels: " + string.Join(" ", shown.Select(l => l.Level + ":" + l.LevelSprite.sprite.name.Replace("level_", "")
                    + new string('*', new[] { l.Star1, l.Star2, l.Star3 }.Count(s => s.activeSelf)))));
            };
        }

        static void Build()
        {
            var canvas = Ui.Add<Canvas>("Canvas", null);
            var t = canvas.transform;
            // Map sits on the canvas's own GameObject.
            var map = canvas.gameObject.AddComponent<Map>();
            map.Content = Ui.Rect("Content", t);
            // The three sprites become each button's SpriteDisabled, SpriteFinished and
            // SpriteSelected, in that order.
            var sprites = new[] { "level_locked", "level_open", "level_selected" }.Select(Sprite.Blank).ToArray();
            // There is one button for each level from 1 to 100, stacked 30 units apart upward, so
            // level 10 sits at y 300. Each click goes to that button's own MapLevel.Click.
            for (int n = 1; n <= 100; n++)
            {
                var b = Ui.Button("MapLevel" + n, map.Content);
                var l = b.gameObject.AddComponent<MapLevel>();
                b.onClick.AddPersistentListener(l.Click);
                ((RectTransform)b.transform).anchoredPosition = new Vector2(0, 30 * n);
                l.Level = n;
                l.LevelSprite = b.GetComponent<Image>();
                (l.SpriteDisabled, l.SpriteFinished, l.SpriteSelected) = (sprites[0], sprites[1], sprites[2]);
                l.Glow = Ui.Image("Glow", b.transform);
                l.labelLevel = Ui.Text("labelLevel", b.transform);
                l.Star1 = Ui.Node("Star1", b.transform);
                l.Star2 = Ui.Node("Star2", b.transform);
                l.Star3 = Ui.Node("Star3", b.transform);
            }
            map.btPlay = (RectTransform)Ui.Button("btPlay", t, map.Play).transform;
            Ui.Button("btMenu", t, map.Menu);
            Ui.Button("btQuests", t, map.Quests);
            map.frameRemoveAds = Ui.Add<frameRemoveAds>("frameRemoveAds", t, false);
            // The whole remove-ads frame acts as the button.
            Clickable(map.frameRemoveAds.gameObject, map.frameRemoveAds.RemoveAds);

            var menu = Ui.Dialog<formMenu>("formMenu", t);
            map.formMenu = menu.GetComponent<Dialog>();
            Ui.Button("btOptions", menu.transform, map.Options);
            Ui.Button("btMainMenu", menu.transform, map.MainMenu);
            Ui.Button("btQuitGame", menu.transform, map.QuitGame);
            // Resume is the menu's Escape button and closes it.
            Close(menu, "btResume");

            var f = map.formDialog = Ui.Dialog<formDialog>("formDialog", t);
            // A click anywhere on the story dialog calls NextDialog, and that same button is the
            // dialog's OK.
            f.GetComponent<Dialog>().OkButton = Clickable(f.gameObject, f.NextDialog);
            f.QuestList = new List<Quest>();
            f.labeltextDialog = Ui.Text("labeltextDialog", f.transform);
            // One node for each Personagem name, in enum order, created with false.
            foreach (var p in Enum.GetNames(typeof(Personagem))) f.SpineChars.Add(Ui.Node(p, f.transform, false));

            var q = Ui.Dialog<formQuests>("formQuests", t);
            map.formQuests = q.GetComponent<Dialog>();
            q.labelChapter = Ui.Text("labelChapter", q.transform);
            q.MapQuests = new List<MapQuest>();
            // Six quest rows, Quest1 to Quest6, each with a frame image on the row itself, a
            // picture and two labels.
            for (int i = 1; i <= 6; i++)
            {
                var r = Ui.Add<MapQuest>("Quest" + i, q.transform, false);
                r.QuestFrame = r.gameObject.AddComponent<Image>();
                r.QuestImage = Ui.Image("QuestImage", r.transform);
                r.labelQuest = Ui.Text("labelQuest", r.transform);
                r.labelCompleted = Ui.Text("labelCompleted", r.transform);
                q.MapQuests.Add(r);
            }
            Close(q);

            var h = Ui.Dialog<HeroSelection>("formHero", t);
            map.formHero = h.GetComponent<Dialog>();
            var ht = h.transform;
            h.labelTitle = Ui.Text("labelTitle", ht);
            h.labelChoose = Ui.Text("labelChoose", ht);
            for (int i = 1; i <= 5; i++) h.HeroesList.Add(Ui.Image("Hero0" + i, ht));
            h.labelHeroName = Ui.Text("labelHeroName", ht);
            h.labelHeroDescription = Ui.Text("labelHeroDescription", ht);
            h.Check = Ui.Image("Check", ht);
            Ui.Button("btPrior", ht, h.Prior);
            Ui.Button("btNext", ht, h.Next);
            h.ObjectiveBar = Ui.Rect("ObjectiveBar", ht);
            h.Star1 = Ui.Rect("Star1", ht);
            h.Star2 = Ui.Rect("Star2", ht);
            h.Star3 = Ui.Rect("Star3", ht);
            // SpriteList keeps the order of GoalSprites, one sprite per name.
            h.SpriteList = GoalSprites.Select(Sprite.Blank).ToList();
            // Play is both the dialog's OK and h.btPlay; its label is a child of the button.
            h.GetComponent<Dialog>().OkButton = h.btPlay = Ui.Button("btPlay", ht, h.Play);
            h.labelPlay = Ui.Text("labelPlay", h.btPlay.transform);
            Close(h);
            // The hero-unlocked notice is a separate dialog under the canvas, not inside formHero,
            // and its OK closes it.
            h.formHeroUnlocked = Ui.Dialog<Dialog>("formHeroUnlocked", t);
            h.labelHeroUnlocked = Ui.Text("labelHeroUnlocked", h.formHeroUnlocked.transform);
            Close(h.formHeroUnlocked, "btOk");

            map.formNewHero = Ui.Dialog<formNewHero>("formNewHero", t);
            map.formNewHero.label = Ui.Text("label", map.formNewHero.transform);
            Close(map.formNewHero, "btOk");

            map.formDemoEnded = Ui.Dialog<Dialog>("formDemoEnded", t);
            // One Close button serves as both OK and Escape and calls DemoEndedClose.
            map.formDemoEnded.EscapeButton = map.formDemoEnded.OkButton = Ui.Button("btClose", map.formDemoEnded.transform, map.DemoEndedClose);

            var y = map.Ysellian = Ui.Add<Ysellian>("Ysellian", t, false);
            y.Sprite2 = Ui.Add<_2dxFX_DesintegrationFX>("Sprite2", y.transform, false);
            // The disintegration value is set to 1 when the map is built.
            y.Sprite2.Desintegration = 1f;
            y.Spine2 = Ui.Add<SkeletonAnimation>("Spine2", y.transform, false);
            y.Dialog = Ui.Dialog<Dialog>("YsellianDialog", y.transform);
            y.label = Ui.Text("label", y.Dialog.transform);
            // Continue is both OK and Escape and calls HideMap.
            y.Dialog.OkButton = y.Dialog.EscapeButton = Ui.Button("btContinue", y.Dialog.transform, y.HideMap);

            var e = map.formHeroEnding = Ui.Dialog<formHeroEnding>("formHeroEnding", t);
            // Any click on the ending dialog calls ShowNext.
            Clickable(e.gameObject, e.ShowNext);
            e.Dialog = Ui.Rect("Frame", e.transform);
            e.label = Ui.Text("label", e.Dialog);
            var heroes = Enumerable.Range(1, 5).Select(i => Ui.Add<SkeletonAnimation>("Hero" + i, e.Dialog, false)).ToArray();
            (e.Hero1, e.Hero2, e.Hero3, e.Hero4, e.Hero5) = (heroes[0], heroes[1], heroes[2], heroes[3], heroes[4]);
            // The closing texts are the game's localized lines; their names stand in for them here.
            var endings = Enumerable.Range(1, 3).Select(i => Ui.Text("Ending" + i, e.transform, "Ending" + i)).ToArray();
            // All three ending texts start inactive.
            foreach (var end in endings) end.gameObject.SetActive(false);
            (e.Ending1, e.Ending2, e.Ending3) = (endings[0], endings[1], endings[2]);
        }

        /// <summary>The dialog's close button (also what Escape presses).</summary>
        static void Close(Component form, string name = "btClose")
        {
            // The form must carry a Dialog component. The button is created under the form and
            // named by name, which is btClose unless a name is given.
            var d = form.GetComponent<Dialog>();
            d.EscapeButton = Ui.Button(name, form.transform, d.Close);
        }

        /// <summary>
        /// Makes a whole GameObject clickable. The Image gives UI raycasts a graphic to hit, and
        /// the Button gets onClick as a persistent listener. The Button is returned so callers can
        /// store it as a dialog's OK.
        /// </summary>
        static Button Clickable(GameObject go, UnityAction onClick)
        {
            go.AddComponent<Image>();
            var b = go.AddComponent<Button>();
            b.onClick.AddPersistentListener(onClick);
            return b;
        }
    }
}
