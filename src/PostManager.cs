/*
 * Holds mail entries in memory, keyed by uid; Initialize replaces the dictionary with an empty
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PostManager : DataManager<PostManager>
{
    private Dictionary<long,PostData> postDataDic = new Dictionary<long,PostData>();

    public override void Initialize()
    {
        postDataDic = new Dictionary<long, PostData>();
    }

    public void SetPostItem(PostData data)
    {
        // Dictionary.Add throws on a uid already held, so each post must be added once.
        postDataDic.Add(data.Uid, data);
    }

    public Dictionary<long,PostData> GetPostDic()
    {
        return postDataDic;
    }

    public void RemovePost( long uid )
    {
        // An unknown uid is ignored.
        postDataDic.Remove(uid);
    }

    public void RemoveAllPost()
    {
        postDataDic.Clear();
    }
}
