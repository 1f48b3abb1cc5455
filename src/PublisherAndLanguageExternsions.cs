/*
 * Builds two fixed, ordered lists the first time the class is touched: the languages offered to
 * the player and the download-site publishers. Both are public static fields that any caller can
 * read or change after the static constructor has filled them.
 */
using System.Collections.Generic;
using I2.Loc;

public static class PublisherAndLanguageExternsions
{
    /// <summary>
    /// AutoDetect is always the first entry, followed by the seven fixed languages, in the order
    /// they are added below.
    /// </summary>
    public static List<GameLanguage> ListLanguages;

    /// <summary>
    /// Holds only the nine site values added below; the store and mobile publisher values used in
    /// Main are not in it.
    /// </summary>
    public static List<Publisher> SitePublishers;

    static PublisherAndLanguageExternsions()
    {
        ListLanguages = new List<GameLanguage>();
        ListLanguages.Add(GameLanguage.AutoDetect);
        ListLanguages.Add(GameLanguage.English);
        ListLanguages.Add(GameLanguage.French);
        ListLanguages.Add(GameLanguage.German);
        ListLanguages.Add(GameLanguage.Spanish);
        ListLanguages.Add(GameLanguage.Dutch);
        ListLanguages.Add(GameLanguage.Italian);
        ListLanguages.Add(GameLanguage.Portuguese);

        SitePublishers = new List<Publisher>();
        SitePublishers.Add(Publisher.GreenSauceGames);
        SitePublishers.Add(Publisher.BigFish);
        SitePublishers.Add(Publisher.GameHouse);
        SitePublishers.Add(Publisher.SAD);
        SitePublishers.Add(Publisher.IWIN);
        SitePublishers.Add(Publisher.Alawar);
        SitePublishers.Add(Publisher.Immanitas);
        SitePublishers.Add(Publisher.Wildtangent);
        SitePublishers.Add(Publisher.Intenium);
    }
}
