/*
 * Language a build is fixed to, or AutoDetect to follow the saved or system language.
 */
public enum GameLanguage
{
    AutoDetect,
    English,
    French,
    German,
    Portuguese,
    Spanish,
    Italian,
    Dutch,
    Polish,
    Czech,
    Russian,
    Japanese
}
