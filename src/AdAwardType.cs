/*
 * The rewards of the bar's rewarded ads, in the order of the bar's rows; the value indexes the
 * saved award data.
 */
public enum AdAwardType
{
    money = 0,
    hp = 1,
    timeback = 2,
    Indinvitation = 3
}
