/*
 * Stand-in for the AndroidStatusBar add-on: there is no status bar here, so the settings are only
 * kept.
 */
public class AndroidStatusBar
{
    public enum States
    {
        Visible = 1
    }

    public static bool dimmed { get; set; }

    public static States statusBarState { get; set; }
}
