// The cross-promotion and paywall scenes, and the remove-ads form Main makes on a locked game.
using UnityEngine;

namespace Host
{
    static class CrossPromotionScene
    {
        public static void Register(GameHost host)
        {
            Engine.RegisterScene("crosspromotion", () => { });
            Engine.RegisterScene("paywall", () => { });
            Ui.Prefab("formRemoveAds", RemoveAds);
        }

        static void RemoveAds(GameObject p)
        {
            var f = MainHub.Dialog<formRemoveAds>(p);
            var d = p.GetComponent<Dialog>();
            f.RemoveAdsCanvasGroup = Ui.Group("RemoveAds", p.transform);
            f.PleaseWaitCanvasGroup = Ui.Group("PleaseWait", p.transform);
            f.labelPleaseWait = Ui.Text("labelPleaseWait", f.PleaseWaitCanvasGroup.transform);
            f.btRemoveAds = Ui.Button("btRemoveAds", f.RemoveAdsCanvasGroup.transform, f.Buy);
            f.btAlreadyBought = Ui.Button("btAlreadyBought", f.RemoveAdsCanvasGroup.transform, f.AlreadyBought);
            d.OkButton = f.btRemoveAds;
            d.EscapeButton = Ui.Button("btMaybeLater", f.RemoveAdsCanvasGroup.transform, f.MaybeLater);
        }
    }
}
