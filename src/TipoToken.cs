/*
 * Kind of piece a board cell holds. The numbers are part of the level-file format: Bomb (0) is also
 * what an empty saved cell holds, values from 9 up are the onboard power-ups.
 */
public enum TipoToken
{
    Bomb = 0,
    Token = 1,
    Chest = 2,
    Box = 3,
    Stone = 4,
    Lava = 5,
    Thing = 6,
    Ice = 7,
    Seaweed = 8,
    OnboardPowerUp01 = 9,
    OnboardPowerUp02a = 10,
    OnboardPowerUp02b = 11,
    OnboardPowerUp03 = 12
}
