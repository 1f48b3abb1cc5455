// The splash, loading, main menu and intro scenes.
using System.Linq;
using DigitalRuby.ThunderAndLightning;
using Spine.Unity;
using Thinksquirrel.CShake;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Ties the scene names splash, loading, mainmenu and intro to their builders. Each builder
    /// creates its scene's objects and wires their fields.
    /// </summary>
    static class MenuScenes
    {
        public static void Register(GameHost host)
        {
            Engine.RegisterScene("splash", Splash);
            Engine.RegisterScene("loading", Loading);
            Engine.RegisterScene("mainmenu", Menu);
            Engine.RegisterScene("intro", Intro);
        }

        static void Splash()
        {
            // The Splash component sits on its own root object, with the logo sprite as a child.
            var s = Ui.Obj("Splash").AddComponent<global::Splash>();
            s.Logo = Ui.Sprite2D("Logo", s.transform, "logo");
        }

        static void Loading()
        {
            var canvas = Ui.Add<Canvas>("Canvas", null);
            var l = canvas.gameObject.AddComponent<LoadingScreen>();
            // The label and progress image sit inside the Panel canvas group, while the fog is a
            // separate child of the canvas.
            l.CanvasGroup = Ui.Group("Panel", canvas.transform);
            l.label = Ui.Text("label", l.CanvasGroup.transform);
            l.Progress = Ui.Image("Progress", l.CanvasGroup.transform);
            l.Fog = Ui.Rect("Fog", canvas.transform);
        }

        /// <summary>The menu on its canvas, its buttons bound to MainMenu, and the player dialogs the menu and interfaceCreatePlayer open.</summary>
        static void Menu()
        {
            var c = Ui.Add<Canvas>("Canvas", null).transform;
            var m = c.gameObject.AddComponent<MainMenu>();
            m.Fog = Ui.Rect("Fog", c);
            m.edWelcome = Ui.Text("edWelcome", c);
            // Play, Options, Change Player and Level Editor sit inside framePlay; the other
            // buttons hang directly from the canvas.
            m.framePlay = Ui.Rect("framePlay", c);
            Ui.Button("btPlay", m.framePlay, m.Play);
            Ui.Button("btOptions", m.framePlay, m.Options);
            Ui.Button("btChangePlayer", m.framePlay, m.ChangePlayer);
            m.btLevelEditor = Ui.Button("btLevelEditor", m.framePlay, m.LevelEditor).gameObject;
            // btExtras holds a CanvasGroup added to the button, not the button itself.
            m.btExtras = Ui.Button("btExtras", c, m.Extras).gameObject.AddComponent<CanvasGroup>();
            m.btQuit = Ui.Button("btQuit", c, m.Quit);
            m.btRemoveAds = Ui.Button("btRemoveAds", c, m.RemoveAds);
            m.btMoreGames = Ui.Button("btMoreGames", c, m.MoreGames);

            var cp = Ui.Dialog<interfaceCreatePlayer>("formCreatePlayer", c);
            var d = m.formCreatePlayer = cp.GetComponent<Dialog>();
            var t = cp.transform;
            cp.edName = Ui.Input("edName", t);
            // Lady and Sir share one ToggleGroup, so turning one on turns the other off; Lady
            // starts on.
            var gender = Ui.Add<ToggleGroup>("Gender", t);
            cp.cbLady = Ui.Toggle("cbLady", gender.transform, true);
            cp.cbSir = Ui.Toggle("cbSir", gender.transform);
            cp.cbLady.onValueChanged.AddPersistentListener(cp.Lady);
            cp.cbSir.onValueChanged.AddPersistentListener(cp.Sir);
            cp.cbLady.group = cp.cbSir.group = gender;
            // OK and Cancel are fields of the form and also the Dialog's OK and Escape buttons.
            d.OkButton = cp.btOk = Ui.Button("btOk", t, cp.CreatePlayOk);
            d.EscapeButton = cp.btCancel = Ui.Button("btCancel", t, d.Close);
            cp.btCancel.interactable = false;   // until OnEnable decides: Escape in the 2 s before the first form shows must not drop it

            m.formPlayers = Ui.Dialog<Dialog>("formPlayers", c);
            // New Player opens the create-player dialog through Dialogs.ShowDialog.
            Ui.Button("btNewPlayer", m.formPlayers.transform, () => Dialogs.ShowDialog(d));
            m.formPlayers.EscapeButton = Ui.Button("btClose", m.formPlayers.transform, m.formPlayers.Close);

            m.formGameMode = Ui.Dialog<Dialog>("formGameMode", c);
            // Here and in formError, one OK button serves as both OK and Escape and closes the
            // dialog.
            m.formGameMode.OkButton = m.formGameMode.EscapeButton = Ui.Button("btOk", m.formGameMode.transform, m.formGameMode.Close);

            m.formError = Ui.Dialog<formError>("formError", c);
            m.formError.labelMessage = Ui.Text("labelMessage", m.formError.transform);
            var e = m.formError.GetComponent<Dialog>();
            e.OkButton = e.EscapeButton = Ui.Button("btOk", m.formError.transform, m.formError.Close);
        }

        /// <summary>The cutscene: fog layers, two pictures with their captions, skeletons, lightning, fires and the skip button.</summary>
        static void Intro()
        {
            // The Intro component sits on a root object; the camera is its child and carries the
            // CameraShake.
            var i = Ui.Obj("Intro").AddComponent<global::Intro>();
            var t = i.transform;
            var cam = Ui.AddObj<Camera>("Main Camera", t);
            i.CameraShake = cam.gameObject.AddComponent<CameraShake>();
            i.Fog1 = Ui.Sprite2D("Fog1", t, "fog").gameObject;
            i.Fog2 = Ui.Sprite2D("Fog2", t, "fog").gameObject;
            i.Fog3 = Ui.Sprite2D("Fog3", t, "fog").gameObject;
            i.Intro1 = Ui.Sprite2D("Intro1", t, "intro1").gameObject;
            // The first picture parents its skeleton, chains, their particle systems and the
            // lightning.
            var p1 = i.Intro1.transform;
            i.Spine = Ui.AddObj<SkeletonAnimation>("Spine", p1);
            i.Chain1 = Ui.Sprite2D("Chain1", p1, "chain").gameObject;
            i.Chain2 = Ui.Sprite2D("Chain2", p1, "chain").gameObject;
            i.Chain1Particle = Ui.AddObj<ParticleSystem>("Chain1Particle", p1, false).gameObject;
            i.Chain2Particle = Ui.AddObj<ParticleSystem>("Chain2Particle", p1, false).gameObject;
            i.Light = Ui.AddObj<LightningBoltShapeSphereScript>("Light", p1);
            // Intro2 is kept as the sprite component. The disintegration sprite, the second
            // skeleton, the five heroes and the fires are its children.
            i.Intro2 = Ui.Sprite2D("Intro2", t, "intro2");
            var p2 = i.Intro2.transform;
            i.Sprite2 = Ui.Sprite2D("Sprite2", p2, "ysellian", false).gameObject.AddComponent<_2dxFX_DesintegrationFX>();
            i.Spine2 = Ui.AddObj<SkeletonAnimation>("Spine2", p2, false);
            // Local helper that makes one SkeletonAnimation child of the second picture for each
            // name.
            SkeletonAnimation Hero(string n) => Ui.AddObj<SkeletonAnimation>(n, p2);
            i.Knight = Hero("Knight"); i.Hero2 = Hero("Hero2"); i.Hero3 = Hero("Hero3"); i.Hero4 = Hero("Hero4"); i.Hero5 = Hero("Hero5");
            i.FireList = Enumerable.Range(1, 5).Select(n => Ui.AddObj<ParticleSystem>("Fire" + n, p2, false)).ToList();
            // The captions' texts are the cutscene's localized lines; their names stand in for them here.
            i.intro1_1 = Ui.Text3D("intro1_1", t, "intro1_1");
            i.intro1_2 = Ui.Text3D("intro1_2", t, "intro1_2");
            i.intro1_3 = Ui.Text3D("intro1_3", t, "intro1_3");
            i.intro2_1 = Ui.Text3D("intro2_1", p2, "intro2_1");
            i.intro2_2 = Ui.Text3D("intro2_2", p2, "intro2_2");
            i.intro2_3 = Ui.Text3D("intro2_3", p2, "intro2_3");
            // The second picture's three captions start inactive; the first picture's captions are
            // left as created.
            i.intro2_1.gameObject.SetActive(false); i.intro2_2.gameObject.SetActive(false); i.intro2_3.gameObject.SetActive(false);
            i.Black = Ui.Sprite2D("Black", t, "black", false);
            var canvas = Ui.Add<Canvas>("Canvas", t);
            // The skip button sits on a canvas under Intro and also gets a BoxCollider.
            i.btSkip = Ui.Button("btSkip", canvas.transform, i.Skip).gameObject;
            i.btSkip.AddComponent<BoxCollider>();
        }
    }
}
