/*
 * Pools that reuse inactive clones of a template instead of creating new objects each time. The
 * generic pool drives items through BaseGmManage's Init, ShowView, HideView and IsActive, while
 * the plain pool works on GameObject activeSelf directly. Each constructor hides the template, and
 * Instantiate takes the first inactive entry or clones the template beside it. HideAll frees every
 * entry, and ClearAll destroys them all.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// item管理(prefab必须至少有一个激活状态)  
/// </summary>
/// <typeparam name="T"></typeparam>
public class ItemManage<T> where T : BaseGmManage
{

    public List<BaseGmManage> itemList;

    public T prefabItem;


    public ItemManage(T prefabitem)
    {

        prefabItem = prefabitem;
        // Hiding the template first makes clones start inactive, so Init runs on them before
        // ShowView activates them.
        prefabItem.HideView();

        itemList = new List<BaseGmManage>();
    }


    /// <summary>
    /// Returns the first inactive entry, or null when the list is empty or every entry is shown;
    /// for entries shown, hidden, hidden it returns the second.
    /// </summary>
    public T GetDisableItem()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (!itemList[i].IsActive())
            {
                return itemList[i] as T;
            }
        }
        return null;
    }


    public T Instantiate()
    {
        T t = GetDisableItem();
        if (t == null)
        {
            GameObject go = Object.Instantiate(prefabItem.gameObject);
            go.transform.localScale = Vector3.one;
            // Passing false keeps local values, so the clone sits under the template's parent with
            // scale one.
            go.transform.SetParent(prefabItem.transform.parent, false);
            t = go.GetComponent<T>();
            t.Init();
            itemList.Add(t);
        }
        t.ShowView();


        return t;
    }

    public void HideAll()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].HideView();
        }
    }
    public void ClearAll()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            // The template is never in itemList, so it survives and the pool can refill
            // afterwards.
            Object.Destroy(itemList[i].gameObject);
        }
        itemList.Clear();
    }

}
/// <summary>
/// item管理(prefab必须至少有一个激活状态)
/// </summary>
public class ItemManage
{

    public List<GameObject> itemList;

    public GameObject prefabItem;


    public ItemManage(GameObject prefabitem)
    {

        prefabItem = prefabitem;
        prefabItem.SetActive(false);

        itemList = new List<GameObject>();
    }


    public GameObject GetDisableItem()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (!itemList[i].activeSelf)
            {
                return itemList[i];
            }
        }
        return null;
    }

    public T Instantiate<T>()
    {
        GameObject t = GetDisableItem();
        if (t == null)
        {
            t = Object.Instantiate(prefabItem.gameObject);
            t.transform.localScale = Vector3.one;
            t.transform.SetParent(prefabItem.transform.parent, false);
            itemList.Add(t);
        }
        t.SetActive(true);

        // The entry is activated before the component lookup, so the returned item is already
        // visible.
        return t.GetComponent<T>();
    }

    public void HideAll()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetActive(false);
        }
    }
    public void ClearAll()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            Object.Destroy(itemList[i].gameObject);
        }
        itemList.Clear();
    }
}
