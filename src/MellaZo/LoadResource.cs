/*
 * Loads a UI prefab from Resources: the prefab named after the type, in the given folder, is
 * instantiated under the parent (local values kept, scale one) and initialised with Init before it
 * is returned.
 */
using UnityEngine;

namespace MellaZo
{
    public static class LoadResource
    {
        public static T LoadResourceByPath<T>(string path, GameObject parentGameObject) where T : class
        {
            GameObject prefab = Resources.Load<GameObject>(path + "/" + typeof(T).Name);
            if (prefab == null)
            {
                Debug.LogError("Can't find prefab " + path + "/" + typeof(T).Name);
                return null;
            }
            GameObject go = Object.Instantiate(prefab);
            go.transform.localScale = Vector3.one;
            go.transform.SetParent(parentGameObject.transform, false);
            T t = go.GetComponent<T>();
            BaseInter inter = t as BaseInter;
            if (inter != null)
            {
                inter.Init();
            }
            return t;
        }
    }
}
