/*
 * Upgrade shop for one LevelPowerUp. Show stores the tool, fills the price, level and localized
 * texts from its current Level, and opens the dialog. Buy, called from the buy button, spends
 * coins and raises the Level, and it reads the PowerUp that Show stored, so Show must run first.
 * The price is PriceToUpgrade1 at Level 1 and PriceToUpgrade2 at any other Level.
 */
using DG.Tweening;
using DigitalRuby.ThunderAndLightning;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpUpgrade : MonoBehaviour
{
    public TMPro.TextMeshProUGUI labelTitle;
    public TMPro.TextMeshProUGUI labelTitle2;
    public TMPro.TextMeshProUGUI labelDescription;
    public TMPro.TextMeshProUGUI labelPrice;
    public TMPro.TextMeshProUGUI labelLevel;

    public RectTransform btBuy;

    public RectTransform Coin;
    public RectTransform NeedMoreCoins;

    public LightningBoltShapeSphereScript Raio;
    public Image Image;
    public Image ImageFill;

    [Header("Runtime")]
    public LevelPowerUp PowerUp;

    void Start()
    {

    }

    void Update()
    {
        
    }

    public void Buy()
    {
        // The button's interactable flag doubles as a lock: the not-enough-coins animation clears
        // it and sets it back only when it finishes.
        if (!GetComponentInChildren<Button>().interactable) return;

        if (Main.main.Player.SaveData.Coin >= (PowerUp.PowerUpSave.Level == 1 ? PowerUp.PriceToUpgrade1 : PowerUp.PriceToUpgrade2))
        {

            // The price is picked before Level changes, so all three reads agree. The order is
            // coin effect at the button, deduction, level raise, then ControlLevelUnlock sees the
            // new Level before the dialog closes.
            CoinUse.Spawn(PowerUp.PowerUpSave.Level == 1 ? PowerUp.PriceToUpgrade1 : PowerUp.PriceToUpgrade2, btBuy.transform.position);

            Main.main.Player.SaveData.Coin -= (PowerUp.PowerUpSave.Level == 1 ? PowerUp.PriceToUpgrade1 : PowerUp.PriceToUpgrade2);
            PowerUp.PowerUpSave.Level++;

            PowerUp.ControlLevelUnlock();

            Dialogs.CloseDialog(this.gameObject);
            MasterAudio.PlaySound("sfx_use_coin");
            MasterAudio.PlaySound("sfx-coins");

            PowerUp.PowerUpSave.Tokens = 1000;
        }
        else
        {
            // The sequence lasts about 1.5 seconds. The coin icon shrinks, NeedMoreCoins pops in
            // over 0.5 s and shrinks again from 1.0 s to 1.5 s. On completion it is hidden, the
            // coin is restored and the button is enabled again.
            GetComponentInChildren<Button>().interactable = false;

            Coin.transform.DOScale(new Vector3(0, 0, 1), 0.2f);
            MasterAudio.PlaySound("sfx-needmorecoins");

            NeedMoreCoins.transform.localScale = new Vector3(0, 0, 1);
            NeedMoreCoins.gameObject.SetActive(true);

            NeedMoreCoins.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            NeedMoreCoins.transform.DOScale(new Vector3(0, 0, 1), 0.5f).SetEase(Ease.InBack).SetDelay(1.0f).OnComplete(() =>
            {
                NeedMoreCoins.gameObject.SetActive(false);
                Coin.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
                GetComponentInChildren<Button>().interactable = true;
            });
              
        }

    }

    public void Show(LevelPowerUp _PowerUp)
    {
        PowerUp = _PowerUp;
        // The labels show the next step: Level 1 shows PriceToUpgrade1 and "II", and any other
        // Level shows PriceToUpgrade2 and "III".
        labelPrice.text = (PowerUp.PowerUpSave.Level == 1 ? PowerUp.PriceToUpgrade1 : PowerUp.PriceToUpgrade2).ToString();

        labelLevel.text = (PowerUp.PowerUpSave.Level == 1 ? "II" : "III");

        Image.sprite = _PowerUp.Sprite;
        Image.GetComponent<RectTransform>().sizeDelta = _PowerUp.ItemSpriteRect.sizeDelta;


        ImageFill.sprite = _PowerUp.PowerFill.sprite;

        // The lightning sphere's radius is 2 for the first upgrade and 5 otherwise.
        Raio.Radius = PowerUp.PowerUpSave.Level == 1 ? 2 : 5;

        // Terms are built from the current Level. A Sword at Level 2 reads help_sword_upgrade2,
        // and the second title gets Level + 1, here 3, through SetText's number formatting.
        switch (PowerUp.PowerUp)
        {
            case LevelPowerUps.Staff:
                labelTitle.text = LocalizationManager.GetTermTranslation("staff_upgrade");
                labelTitle2.SetText(LocalizationManager.GetTermTranslation("staff_upgrade_level"), PowerUp.PowerUpSave.Level + 1);
                labelDescription.text = LocalizationManager.GetTermTranslation("help_staff_upgrade" + PowerUp.PowerUpSave.Level);
                break;
            case LevelPowerUps.Mace:
                labelTitle.text = LocalizationManager.GetTermTranslation("mace_upgrade");
                labelTitle2.SetText(LocalizationManager.GetTermTranslation("mace_upgrade_level"), PowerUp.PowerUpSave.Level + 1);
                labelDescription.text = LocalizationManager.GetTermTranslation("help_mace_upgrade" + PowerUp.PowerUpSave.Level);
                break;
            case LevelPowerUps.Sword:
                labelTitle.text = LocalizationManager.GetTermTranslation("sword_upgrade");
                labelTitle2.SetText(LocalizationManager.GetTermTranslation("sword_upgrade_level"), PowerUp.PowerUpSave.Level + 1);
                labelDescription.text = LocalizationManager.GetTermTranslation("help_sword_upgrade" + PowerUp.PowerUpSave.Level);
                break;
            case LevelPowerUps.Hammer:
                labelTitle.text = LocalizationManager.GetTermTranslation("hammer_upgrade");
                labelTitle2.SetText(LocalizationManager.GetTermTranslation("hammer_upgrade_level"), PowerUp.PowerUpSave.Level + 1);
                labelDescription.text = LocalizationManager.GetTermTranslation("help_hammer_upgrade" + PowerUp.PowerUpSave.Level);
                break;
            default:
                // An unknown tool kind throws before ShowDialog is reached, so the dialog stays
                // closed.
                throw new System.ArgumentOutOfRangeException();
        }
        

        Dialogs.ShowDialog(gameObject);
    }
}
