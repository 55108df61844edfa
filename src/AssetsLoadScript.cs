/*
 * Loads the game's XML configuration out of an asset bundle, spreading the work over frames.
 * StartLoadConfig fills a table of (bundle file, text asset name, config name) triples and starts
 * the LoadAsset coroutine. The coroutine hands each triple to LoadDataConfig in turn. After the
 * last one it unloads unused assets and runs a generation-0 collection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using MellaZo;

public class AssetsLoadScript : MonoBehaviour
{
    /// <summary>
    /// Each entry holds exactly three strings: the bundle file name, the name of the TextAsset
    /// inside that bundle, and the name the parsed config is registered under.
    /// </summary>
    private List<string[]> DataConfig;

    public void StartLoadConfig()
    {
        DataConfig = new  List<string[]>();        
        DataConfig.Add(new string[] { "data","Item", "Item"});
        // Entries may share a text asset: "Item" is read for both the "Item" and "Company"
        // configs, so the same text is passed to the loader twice with different config names.
        DataConfig.Add(new string[] { "data", "Item", "Company"});
        DataConfig.Add(new string[] { "data", "Default", "DefaultCom" });
        DataConfig.Add(new string[] { "data", "Default", "Stocktech" });
        DataConfig.Add(new string[] { "data", "RndEvent", "Event" });
        DataConfig.Add(new string[] { "data", "RndEvent", "Msg" });
        DataConfig.Add(new string[] { "data", "Tech", "Tech" });
        DataConfig.Add(new string[] { "data","Default","DefaultValue"});
        DataConfig.Add(new string[] { "data", "House", "House" });
        DataConfig.Add(new string[] { "data", "Auction", "Auction" });
        DataConfig.Add(new string[] { "data", "Auction", "Manager" });
        DataConfig.Add(new string[] { "data", "Auction", "Skill" });
        DataConfig.Add(new string[] { "data", "Hospital", "Hosevent" });
        DataConfig.Add(new string[] { "data", "Hospital", "Hosfee" });
        DataConfig.Add(new string[] { "data", "Hospital", "Hosstatus" });
        DataConfig.Add(new string[] { "data", "Hospital", "Hostech"});
        DataConfig.Add(new string[] { "data", "Unlock", "Unlock" });
        DataConfig.Add(new string[] { "data", "Unlock", "FirstUse" });
        DataConfig.Add(new string[] { "data", "Robot", "RobotTech" });
        DataConfig.Add(new string[] { "data", "Robot", "Competition" });
        DataConfig.Add(new string[] { "data", "Robot", "Gift" });
        DataConfig.Add(new string[] { "data", "Achieve", "Achieve" });
        StartCoroutine(LoadAsset());
    }
    IEnumerator LoadAsset()
    {
        for (int i = 0; i < DataConfig.Count; i++)
        {
            // Yields before each load, so the first load happens a frame after StartLoadConfig and
            // the work is spread one config per frame.
            yield return 0;
            LoadDataConfig(DataConfig[i][0],DataConfig[i][1], DataConfig[i][2]);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect(0, System.GCCollectionMode.Optimized);
    }

    private void LoadDataConfig(string abFileName,string configFileName, string ConfigName )
    {
        // Every entry names the same "data" bundle, and ABLoad caches bundles by file name, so
        // only the first call reads it from disk.
        AssetBundle AssetsBundlesAsset = ABLoad.LoadAssetBundles(GlobalData.AssetPath() + abFileName);
        XmlLoad.LoadByString(AssetsBundlesAsset.LoadAsset<TextAsset>(configFileName).text, ConfigName);
    }
}
