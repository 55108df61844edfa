/*
 * Keeps a singleton that plays sound effects on pooled AudioSources grouped by MusicType track,
 * plus one background AudioSource. Single or Init creates the host object. AddMuicPlay reuses an
 * idle source in the track or adds one through AddAudioSource, which applies the track's mute flag
 * and the global one. A coroutine started in Awake periodically destroys idle sources from crowded
 * tracks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManage : MonoBehaviour {
    public int MaxNum = 5;
    public Dictionary<MusicType, List<AudioSource>> SongEffect;
    static MusicManage single;
    public static MusicManage Single
    {
        get
        {
            if (single == null)
            {
                return Init();
            }
            return single;
        }
        private set
        {

        }
    }

    public static List<AudioSource> allAudio;
    public static AudioSource bgm;
    public static bool isFindAllSource = false;
    public void Awake()
    {
        // Awake runs inside AddComponent, before Init fills SongEffect; the coroutine waits ten
        // seconds before touching it, so that order still works.
        StartCoroutine(ClearReundance());
    }


    public bool AllMute = false;

    /// <summary>
    /// Per-track mute flags; a track gains an entry here in AddMuicPlay or SetMute, and
    /// AddAudioSource reads it for each new source.
    /// </summary>
    public static Dictionary<MusicType, bool> mutelist;

    #region  方法
    public static bool SetBGM(AudioClip ac)
    {
        if (bgm == null)
        {
            return false;
        }
        bgm.clip = ac;
        return true;
    }

    public static MusicManage Init()
    {
        if (single != null)
        {
            return single;
        }
        GameObject go = new GameObject();
        single = go.AddComponent<MusicManage>();
        go.name = typeof(MusicManage).ToString();
        bgm = go.AddComponent<AudioSource>();
        single.AllMute = false;
        single.SongEffect = new Dictionary<MusicType, List<AudioSource>>();
        mutelist = new Dictionary<MusicType, bool>();
        allAudio = new List<AudioSource>();
        return single;
    }

    public static MusicManage Init(GameObject go)
    {
        if (single != null)
        {
            return single;
        }
        single = go.AddComponent<MusicManage>();
        bgm = go.AddComponent<AudioSource>();
        single.AllMute = false;
        single.SongEffect = new Dictionary<MusicType, List<AudioSource>>();
        mutelist = new Dictionary<MusicType, bool>();
        allAudio = new List<AudioSource>();
        return single;
    }

    public IEnumerator ClearReundance()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            // Only tracks with more than five sources are trimmed, and only idle sources are
            // removed, until the count reaches MaxNum. Example: eight sources with the first three
            // idle and MaxNum 5: those three are destroyed and the loop stops.
            foreach (KeyValuePair<MusicType,List<AudioSource>> item in SongEffect)
            {
                if (item.Value.Count > 5)
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        if (!item.Value[i].isPlaying)
                        {
                            Destroy(item.Value[i]);
                            allAudio.Remove(item.Value[i]);
                            item.Value.RemoveAt(i);
                            // Steps back because RemoveAt shifted the next source into index i.
                            i--;
                        }
                        if (item.Value.Count <= MaxNum)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }


    public void SetMute(bool bo , MusicType track = MusicType.Default)
    {
        // Stores the flag first so that sources added to this track later pick it up.
        mutelist[track] = bo;
        if (!SongEffect.ContainsKey(track))
        {
            SongEffect.Add(track, new List<AudioSource>());
        }
        for (int i = 0; i < SongEffect[track].Count; i++)
        {          
           SongEffect[track][i].mute = bo;          
        }
    }


    public void AllSetMute(bool bo)
    {
        // Only sources already in SongEffect are changed; mutelist is left as it is, and new
        // sources combine the two flags.
        AllMute = bo;
        foreach (List<AudioSource> go in SongEffect.Values)
        {
            for (int i = 0; i < go.Count; i++)
            {
                go[i].mute = bo;
                
            }
        }
    }
    #endregion
    public AudioSource AddMuicPlay(AudioClip ac,MusicType track = MusicType.Default)
    {
        if (ac==null)
        {
            return null;
        }
        if (!SongEffect.ContainsKey(track))
        {
            SongEffect.Add(track, new List<AudioSource>());
            mutelist.Add(track, false);
        }
        
        List<AudioSource> list = SongEffect[track];
        // Prefers any source in the track that is not playing; only when all are busy is a new one
        // added, and it lands at the end of the list.
        for (int i= 0;i< list.Count;i++)
        {
           
            if (!SongEffect[track][i].isPlaying)
            {
                list[i].clip= ac;
                list[i].Play();
                return list[i];
            }
            
        }
        AddAudioSource(track);
        list[list.Count - 1].clip = ac;
        list[list.Count - 1].Play();
        //播放
        return list[list.Count - 1];
    }

    private void AddAudioSource(MusicType track)
    {
        // When enabled, an idle source from any track is moved into this one instead of adding a
        // component; it is removed from every list before being added.
        if (isFindAllSource)
        {
            for (int i = 0; i < allAudio.Count; i++)
            {
                if (!allAudio[i].isPlaying)
                {
                    foreach (List<AudioSource> list in SongEffect.Values)
                    {
                        list.Remove(allAudio[i]);
                    }
                    SongEffect[track].Add(allAudio[i]);
                    allAudio[i].mute = mutelist[track] || AllMute;
                    
                    return;
                }
            }
        }
        AudioSource newAudioSource = gameObject.AddComponent<AudioSource>();
        allAudio.Add(newAudioSource);
        newAudioSource.name = ((int)track).ToString();
        SongEffect[track].Add(newAudioSource);
        //同步静音设置
        SongEffect[track][SongEffect[track].Count-1].mute = mutelist[track] || AllMute;
    }
}
