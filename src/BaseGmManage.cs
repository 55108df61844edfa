/*
 * Base for managed screen components. Show, hide and the active check map straight onto the
 * GameObject's SetActive and activeSelf, while GetObject, AddObject and RemoveObject forward to
 * ObjectManage.GM. Init, OnAddGM and RefreshView are empty hooks for subclasses. ShowView and
 * HideView are virtual, so subclasses such as popups can replace instant toggling with animation.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 太重要，谨慎修改。
/// 所有管理基类，继承自MonoBehaviour。具备方便的组件引用，转换。
/// </summary>
public class BaseGmManage : MonoBehaviour ,BaseInter
{

    /// <summary>
    /// 必须将所有组件的初始化写到Init里,进行整体初始化的集合
    /// </summary>
    public virtual void Init() { }

    /// <summary>
    /// 所有的GM添加后最先执行此方法
    /// </summary>
    public virtual void OnAddGM()
    {

    }

    /// <summary>
    /// 便捷引用
    /// </summary>
    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public virtual void OnDestroy()
    {
        // Subclasses that override OnDestroy keep this ClearNullObject call only by calling this
        // base method.
        ObjectManage.GM.ClearNullObject();
    }

    /// <summary>
    /// 方便获取GM（GameMange）
    /// </summary>
    public T GetObject<T>() where T : class
    {
        return ObjectManage.GM.GetObject<T>();
    }

    /// <summary>
    /// 便捷隐藏
    /// </summary>
    public virtual void HideView()
    {
        // ItemManage pools treat an inactive object as free, so hiding an item hands it back for
        // reuse.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 便捷显示
    /// </summary>
    public virtual void ShowView()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 便利添加
    /// </summary>
    public void AddObject<T>(T ob)
    {
        ObjectManage.GM.AddGameObject<T>(ob);
    }

    /// <summary>
    /// 便利删除
    /// </summary>
    public void RemoveObject<T>(T ob)
    {
        ObjectManage.GM.DelectObject<T>(ob);
    }

    /// <summary>
    /// 便捷激活状态判断
    /// </summary>
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public virtual void RefreshView() { }

    public void SetActive(bool bo)
    {
        gameObject.SetActive(bo);
    }

}
