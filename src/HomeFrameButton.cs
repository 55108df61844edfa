/*
 * The panels of the home frame's bottom buttons, numbered as GameCenter.ShowPanel takes them.
 */
public enum HomeFrameButton
{
    home = 0,
    HosptialPanel = 1,
    achievement = 2,
    Bar = 3,
    Talent = 4
}
