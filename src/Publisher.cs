/*
 * Store or site the build is published for. Saved as a number in the cross-promotion games list.
 */
public enum Publisher
{
    iOSFree,
    iOSFull,
    GoogleAndroidFree,
    GoogleAndroidFull,
    AmazonAndroidFree,
    AmazonAndroidFull,
    WindowsStore,
    MacAppStore,
    GreenSauceGames,
    BigFish,
    GameHouse,
    SAD,
    IWIN,
    Alawar,
    Immanitas,
    Wildtangent,
    Intenium
}
