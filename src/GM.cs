/*
 * Short name for the game's object manager (ObjectManage.GM), as some panels call it.
 */
public static class GM
{
    public static T GetObject<T>() where T : class
    {
        return ObjectManage.GM.GetObject<T>();
    }
}
