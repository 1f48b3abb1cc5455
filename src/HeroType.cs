/*
 * The five heroes, numbered as the hero ids 1 to 5 that getHero, ActiveHero and formNewHero use.
 */
public enum HeroType
{
    MAGE = 1,
    ASSASSIN = 2,
    RANGER = 3,
    ARCHER = 4,
    KNIGHT = 5
}
