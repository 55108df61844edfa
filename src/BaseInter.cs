/*
 * What ObjectManage keeps of a registered object: the Init hook, the hook it calls on
 * registration, and the GameObject behind it (null for plain objects such as PlayerInfo).
 */
using UnityEngine;

public interface BaseInter
{
    void Init();

    void OnAddGM();

    GameObject GetGameObject();
}
