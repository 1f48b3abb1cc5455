// The Main hub as the first scene would hold it: the Main object with its GameConfig (the inspector
// settings, taken from the host's options), an empty SaveData, the canvas with the black fader, the UI
// blocker, the build label, the fog strip and the rate dialog, and the event system; plus the prefabs Main loads
// from Resources (formOptions, formQuitGame, formExtras, Cursor, formRemoveAds).
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the Main hub objects and the prefabs Main loads. GameHost.Boot reaches
    /// RegisterPrefabs through Scenes.RegisterAll before it calls Create inside Engine.BuildScope,
    /// so the prefab builders are registered before Main exists.
    /// </summary>
    static class MainHub
    {
        /// <summary>Sprite names the game looks up in its default atlas (objective icons on the completed screen).</summary>
        static readonly string[] AtlasSprites = { "gold_tile", "chest_closed", "stone_01", "metal1", "lava_01", "thing_01", "chain", "ice_01", "crystal", "token01", "token02", "token03", "token04", "token05", "token06", "token07" };

        public static Main Create(HostOptions o)
        {
            var go = new GameObject("Main");
            var main = go.AddComponent<Main>();
            // Each listed name becomes one blank sprite, so the atlas holds exactly these 16
            // names: nine objective icons plus token01 to token07. An icon the completed screen
            // looks up must be added to AtlasSprites to be found.
            var atlas = new SpriteAtlas { name = "DefaultAtlas" };
            atlas.SetSprites(AtlasSprites.Select(Sprite.Blank).ToArray());
            // Publisher and the four switches come straight from HostOptions. The version is fixed
            // at 1.0, and its date comes from BuildDate.Date().
            main.Config = new GameConfig
            {
                Publisher = o.Publisher, Demo = o.Demo, LevelEditor = o.LevelEditor, CheatMode = o.Cheats, ExternalTranslation = o.ExternalTranslation,
                GameVersion = new GameVersion { Major = 1, Minor = 0 }, VersionDate = new GameDate(BuildDate.Date()), DefaultSpriteAtlas = atlas,
            };
            // The hub starts with an empty SaveData. HostSetup.Start adds a player when the save
            // still has none.
            main.SaveData = new SaveData();
            // The editor's tool command builds its PointerEventData from EventSystem.current,
            // which this component provides.
            new GameObject("EventSystem").AddComponent<EventSystem>().transform.SetParent(go.transform);
            var canvas = Ui.Add<Canvas>("Canvas", go.transform);
            main.Canvas = canvas;
            main.Fog = Ui.Rect("Fog", canvas.transform);
            var build = Ui.Node("BuildPanel", canvas.transform);
            main.BuildVersion = Ui.Text("BuildVersion", build.transform);
            main.BuildFPS = Ui.Text("BuildFPS", build.transform);
            main.BlockUI = Ui.Rect("BlockUI", canvas.transform, false);
            // BlackFront is the fader: a group with an Image added so that it covers what lies
            // under it.
            main.BlackFront = Ui.Group("BlackFront", canvas.transform);
            main.BlackFront.gameObject.AddComponent<Image>();
            var rate = Ui.Dialog<formRate>("formRate", canvas.transform);
            // Ui.Dialog leaves a Dialog component on the form, which GetComponent reads here.
            // btRateNow is both the form's field and the dialog's OK button, and btRemindLater is
            // its escape button.
            var rd = rate.GetComponent<Dialog>();
            rd.OkButton = rate.btRateNow = Ui.Button("btRateNow", rate.transform, rate.RateNow);
            rd.EscapeButton = Ui.Button("btRemindLater", rate.transform, rate.RemindLater);
            // btNoThanks is wired only to its own handler and is neither the OK nor the escape
            // button.
            Ui.Button("btNoThanks", rate.transform, rate.NoThanks);
            return main;
        }

        /// <summary>
        /// Each entry pairs a resource path with a callback that fills an empty prefab object p.
        /// The Cursor prefab needs nothing but its GameCursor component.
        /// </summary>
        public static void RegisterPrefabs()
        {
            Ui.Prefab("Prefabs/formOptions", Options);
            Ui.Prefab("Prefabs/formQuitGame", p =>
            {
                var q = Ui.Dialog<formQuitGame>(p);
                var d = p.GetComponent<Dialog>();
                // Quitting is the OK action, and cancelling is what escape does.
                d.OkButton = Ui.Button("btQuit", p.transform, q.QuitGame);
                d.EscapeButton = Ui.Button("btCancel", p.transform, q.CloseQuitGame);
            });
            Ui.Prefab("Prefabs/formExtras", p =>
            {
                Ui.Dialog<formExtras>(p);
                // More Games calls the static formExtras.ShowMoreGames, so it needs no form
                // instance.
                Ui.Button("btMoreGames", p.transform, formExtras.ShowMoreGames);
                var d = p.GetComponent<Dialog>();
                // The close button is bound to the dialog's own Close.
                d.EscapeButton = Ui.Button("btClose", p.transform, d.Close);
            });
            Ui.Prefab("Prefabs/Cursor", p => p.AddComponent<GameCursor>());
        }

        static void Options(GameObject p)
        {
            var f = Ui.Dialog<interfaceOptions>(p);
            var d = p.GetComponent<Dialog>();
            var t = p.transform;
            // The sliders call the form's setters as they move.
            f.SFXVolume = Ui.Slider("SFXVolume", t, f.SetSFXVolume);
            f.MusicVolume = Ui.Slider("MusicVolume", t, f.SetMusicVolume);
            // The three check boxes start unchecked.
            f.cbCustomCursor = Ui.Toggle("cbCustomCursor", t, false, f.CustomCursor);
            f.cbFullScreen = Ui.Toggle("cbFullScreen", t, false, f.FullScreen);
            f.cbShowHelp = Ui.Toggle("cbShowHelp", t, false, f.ShowHelp);
            // Relaxed and Challenge share one ToggleGroup, so turning one on turns the other off.
            var modes = Ui.Add<ToggleGroup>("GameMode", t);
            f.CbRelaxed = Ui.Toggle("CbRelaxed", modes.transform);
            f.CbChallenge = Ui.Toggle("CbChallenge", modes.transform);
            f.CbRelaxed.group = f.CbChallenge.group = modes;
            d.OkButton = Ui.Button("btOk", t, f.Ok);
            d.EscapeButton = Ui.Button("btCancel", t, f.Cancel);
            // The casts need Ui.Button to give each button a RectTransform; a plain Transform
            // would throw here.
            f.btOk = (RectTransform)d.OkButton.transform;
            f.btCancel = (RectTransform)d.EscapeButton.transform;
            var flagFrame = Ui.Node("Flag", t);
            f.btFlag = Ui.Button("btFlag", flagFrame.transform, f.Language).GetComponent<Image>();
            // Ten blank sprites, one per country name, kept in the listed order.
            f.SpriteFlags = new[] { "Brazil", "France", "Germany", "Italy", "Netherlands", "Russia", "Spain", "Poland", "Czech-Republic", "Usa" }.Select(Sprite.Blank).ToList();
            f.LanguageGameObject = Ui.Rect("Languages", t, false);
            f.LanguageGameObject.gameObject.AddComponent<Image>();
            var group = f.LanguageGameObject.gameObject.AddComponent<ToggleGroup>();
            var langs = new Dictionary<string, UnityEngine.Events.UnityAction<bool>>
            {
                ["English"] = f.English, ["Italian"] = f.Italian, ["Portuguese"] = f.Portuguese, ["Spanish"] = f.Spanish, ["Dutch"] = f.Dutch,
                ["German"] = f.German, ["French"] = f.French, ["Russian"] = f.Russian, ["Polish"] = f.Polish, ["Czech"] = f.Czech,
            };
            // All ten language toggles join one group, but only the first five enumerated are kept
            // in LanguageToggles.
            foreach (var l in langs)
            {
                var tg = Ui.Toggle(l.Key, f.LanguageGameObject, false, l.Value);
                tg.group = group;
                if (f.LanguageToggles.Count < 5) f.LanguageToggles.Add(tg);
            }
            // The close button sits inside the language panel rather than on the form.
            Ui.Button("btLanguageClose", f.LanguageGameObject, f.LanguageClose);
        }
    }
}
