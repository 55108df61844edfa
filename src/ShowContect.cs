/*
 * One message of the HintPanel: title, text, buttons and their callbacks, and the message icon
 * id ("-1" for none). HintPanel stacks them so that hiding one shows the one before it again.
 */
using UnityEngine.Events;

public class ShowContect
{
    public string title;
    public string index;
    public string contect;
    public string[] button;
    public UnityAction[] callBack;
}
