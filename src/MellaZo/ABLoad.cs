/*
 * Loads Unity asset bundles from a file path, a byte array or a stream. Only path-based loads are
 * cached, in a static dictionary keyed by the path's last '/' segment.
 */
using System.Collections.Generic;
using UnityEngine;
using MellaZo;
using System;

namespace MellaZo
{
    public class ABLoad
    {
        public static Dictionary<string, AssetBundle> abDic;


        /// <summary>
        /// 加载AB包
        /// </summary>
        /// <param name="path">AB包路径  \\</param>
        /// <param name="isSave">是否储存 true 为储存至本地字典 false  反之</param>
        public static AssetBundle LoadAssetBundles(string path, bool isSave = true)
        {
            // The cache key is the final segment, so "a/b/data" and "c/data" share the key "data",
            // and the second call returns the first bundle.
            string[] localPath = path.Split('/');
            if (abDic == null)
            {
                abDic = new Dictionary<string, AssetBundle>();
            }
            else
            {
                if (abDic.ContainsKey(localPath[localPath.Length - 1]))
                {
                    return abDic[localPath[localPath.Length - 1]];
                }
            }

            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            // With isSave false the bundle is not stored, so later calls do not find it in the
            // cache.
            if (isSave)
            {
                abDic.Add(localPath[localPath.Length - 1], bundle);
            }

            return bundle;
        }

        /// <summary>
        /// Memory and stream loads bypass the cache entirely.
        /// </summary>
        public static AssetBundle LoadAssetBundles(byte[] abbyte)
        {
            AssetBundle bundle = AssetBundle.LoadFromMemory(abbyte);
            return bundle;
        }
        public static AssetBundle LoadAssetBundles(System.IO.Stream abbyte)
        {
            AssetBundle bundle = AssetBundle.LoadFromStream(abbyte);
            return bundle;
        }
    }
}
