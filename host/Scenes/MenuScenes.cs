// The splash, loading, main menu and intro scenes.
using UnityEngine;

namespace Host
{
    static class MenuScenes
    {
        public static void Register(GameHost host)
        {
            Engine.RegisterScene("splash", Splash);
            Engine.RegisterScene("loading", Loading);
            Engine.RegisterScene("mainmenu", () => { });
            Engine.RegisterScene("intro", () => { });
        }

        static void Splash()
        {
            var s = Ui.Obj("Splash").AddComponent<global::Splash>();
            s.Logo = Ui.Sprite2D("Logo", s.transform, "logo");
        }

        static void Loading()
        {
            var canvas = Ui.Add<Canvas>("Canvas", null);
            var l = canvas.gameObject.AddComponent<LoadingScreen>();
            l.CanvasGroup = Ui.Group("Panel", canvas.transform);
            l.label = Ui.Text("label", l.CanvasGroup.transform);
            l.Progress = Ui.Image("Progress", l.CanvasGroup.transform);
            l.Fog = Ui.Rect("Fog", canvas.transform);
        }
    }
}
