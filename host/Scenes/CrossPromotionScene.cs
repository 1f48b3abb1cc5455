// The cross-promotion scene (with its Avatar tile prefab), the empty paywall scene, and the
// remove-ads form Main makes on a locked game.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The cross-promotion scene builder, an empty paywall scene, and two prefabs.
    /// </summary>
    static class CrossPromotionScene
    {
        public static void Register(GameHost host)
        {
            // The lambda reads host.Options.UpdateUrl each time the scene is built, not once at
            // registration.
            Engine.RegisterScene("crosspromotion", () => Cross(host.Options.UpdateUrl));
            // The paywall scene is built with no objects at all.
            Engine.RegisterScene("paywall", () => { });
            // Both prefab names sit at the resource root, without the "Prefabs/" folder that
            // MainHub's use.
            Ui.Prefab("formRemoveAds", RemoveAds);
            Ui.Prefab("Avatar", Avatar);
        }

        /// <summary>The screen: its fading group, the banner with Left/Right and the play buttons, the games list, the contact buttons.</summary>
        static void Cross(string updateUrl)
        {
            // A null parent puts the canvas at the scene root.
            var c = Ui.Add<Canvas>("Canvas", null).transform;
            var g = Ui.Group("CrossGroup", c);
            var t = g.transform;
            // The crosspromotion component lives on the group it fades and receives the server
            // address from the options.
            var cp = g.gameObject.AddComponent<crosspromotion>();
            cp.CrossGroup = g;
            cp.UpdateUrl = updateUrl;
            cp.Email = "contact@studio.example";
            cp.FacebookURL = "http://www.studio.example/facebook";
            cp.TwitterURL = "http://www.studio.example/twitter";
            var games = g.gameObject.AddComponent<crosspromotion_games>();
            games.CurrentGameName = Application.productName;
            games.Banner = Ui.Image("Banner", t);
            // btPlayFree is wired to PlayItFree. btPlayNow gets no listener here and is kept only
            // as a RectTransform.
            games.btPlayFree = (RectTransform)Ui.Button("btPlayFree", t, games.PlayItFree).transform;
            games.btPlayNow = (RectTransform)Ui.Button("btPlayNow", t).transform;
            games.GamesArea = Ui.Rect("GamesArea", t);
            Ui.Button("btLeft", t, games.Left);
            Ui.Button("btRight", t, games.Right);
            Ui.Button("btEmail", t, cp.SendEmail);
            Ui.Button("btFacebook", t, cp.Facebook);
            Ui.Button("btTwitter", t, cp.Twitter);
            Ui.Button("btClose", t, cp.Close);
        }

        /// <summary>A game tile: icon, title, new-game mark and discount badge; a click makes it current.</summary>
        static void Avatar(GameObject p)
        {
            var a = p.AddComponent<crosspromotion_avatar>();
            p.AddComponent<Image>();
            // The tile's click is a persistent listener on its Button, calling OpenGameLink.
            p.AddComponent<Button>().onClick.AddPersistentListener(a.OpenGameLink);
            a.GameImage = Ui.Image("GameImage", p.transform);
            a.LabelTitle = Ui.Text("LabelTitle", p.transform);
            a.NewGame = Ui.Rect("NewGame", p.transform);
            // The discount text sits under a "Discount" node rather than on the tile itself.
            a.OffPorcentage = Ui.Text("OffPorcentage", Ui.Node("Discount", p.transform).transform);
        }

        static void RemoveAds(GameObject p)
        {
            // There are two groups: the offer, and a please-wait panel made with the false flag.
            // Buying is the OK action, and Maybe Later is escape.
            var f = Ui.Dialog<formRemoveAds>(p);
            var d = p.GetComponent<Dialog>();
            f.RemoveAdsCanvasGroup = Ui.Group("RemoveAds", p.transform);
            f.PleaseWaitCanvasGroup = Ui.Group("PleaseWait", p.transform, false);
            f.labelPleaseWait = Ui.Text("labelPleaseWait", f.PleaseWaitCanvasGroup.transform);
            f.btRemoveAds = Ui.Button("btRemoveAds", f.RemoveAdsCanvasGroup.transform, f.Buy);
            f.btAlreadyBought = Ui.Button("btAlreadyBought", f.RemoveAdsCanvasGroup.transform, f.AlreadyBought);
            d.OkButton = f.btRemoveAds;
            d.EscapeButton = Ui.Button("btMaybeLater", f.RemoveAdsCanvasGroup.transform, f.MaybeLater);
        }
    }
}
