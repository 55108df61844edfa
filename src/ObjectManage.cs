/*
 * Keeps a lazily created registry holding at most one object per type key, used to look up shared
 * UI and manager objects. Destroy tears down every registered Unity object and drops the
 * singleton, so the next GM access starts an empty registry.
 */
using MellaZo;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectManage{
    private Dictionary<string,BaseInter> gameDic;
    private static ObjectManage gm;
    public static ObjectManage GM
    {
        get
        {
            if (gm == null)
            {
                gm = new ObjectManage();
            }
            return gm;
        }
        set
        {

        }
    }

    private ObjectManage()
    {
        gm = this;
        gameDic = new Dictionary<string, BaseInter>();
    }
    public T GetObject<T>() where T : class
    {
        if (gameDic.ContainsKey(typeof(T).Name))
        {
            if (gameDic[typeof(T).Name] != null)
            {
                return gameDic[typeof(T).Name] as T;
            }
        }

        return null;    
    }
    /// <summary>
    /// Returns null for a null or empty path; otherwise loads the prefab component and registers it
    /// under T only if loading succeeded.
    /// </summary>
    public T CreateNewGameObject<T>(GameObject go , string path) where T :class
    {
        if (path== string.Empty||path== null)
        {
            return null;
        }
        T by = LoadResource.LoadResourceByPath<T>(path, go);
        if (by != null)
        {
            AddGameObject(by);          
            return by;
        }
        return by;
    }
    /// <summary>
    /// Replaces any object already stored under T's key, then calls OnAddGM on it; obj must
    /// implement BaseInter, since the stored value is cast with as.
    /// </summary>
    public void AddGameObject<T>(T obj) 
    {
        
        if (!gameDic.ContainsKey(typeof(T).ToString()))
        {
            gameDic.Add(typeof(T).ToString(), obj as BaseInter);
        }
        else
        {
            gameDic[typeof(T).ToString()] = obj as BaseInter;
        }
        gameDic[typeof(T).ToString()].OnAddGM();

    }

    /// <summary>
    /// Keys are gathered first because removing from the dictionary while enumerating it would
    /// throw.
    /// </summary>
    public void ClearNullObject()
    {
        List<string> nullKeys = new List<string>();
        foreach (KeyValuePair<string, BaseInter> item in gameDic)
        {
            if (item.Value == null)
            {
                nullKeys.Add(item.Key);
            }
        }
        foreach (string key in nullKeys)
        {
            gameDic.Remove(key);
        }
    }

    /// <summary>
    /// Removes whatever is stored under T's key; obj itself is not compared.
    /// </summary>
    public void DelectObject<T>(T obj)
    {
        if (gameDic.ContainsKey(typeof( T).ToString()))
        {
            gameDic.Remove(typeof(T).ToString());
        }
    }

    public void Destroy()
    {
        foreach (KeyValuePair<string, BaseInter> item in gameDic)
        {
            // Casting to UnityEngine.Object uses Unity's null check, so objects already destroyed
            // are skipped.
            if ((item.Value as UnityEngine.Object) != null)
            {
                UnityEngine.Object.Destroy(item.Value.GetGameObject());
            }
        }
        gameDic.Clear();
        gm = null;
    }

}
