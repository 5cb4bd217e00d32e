/*
 * Singleton registry of live AnimationLoader components. Loaders add and remove themselves, and
 * UnloadAni and LoadAllAni forward the matching call to each registered loader.
 */
using System.Collections.Generic;
using UnityEngine;


public class AnimationMgr
{
    public AnimationMgr()
    {
        
    }

    public static AnimationMgr instance = new AnimationMgr();
    List<AnimationLoader> loaders = new List<AnimationLoader>();

    public void RegisterAniLoader(AnimationLoader loader)
    {
        loaders.Add(loader);
    }

    public void UnRegiesterAniLoader(AnimationLoader loader)
    {
        loaders.Remove(loader);
        
    }

    public void UnloadAni()
    {
        foreach (AnimationLoader iter in loaders)
        {
            // Unity's == also reports a destroyed component as null, so such entries are skipped.
            if (iter != null )
            {
                iter.DestroyAni();
            }
        }
    }


    public void LoadAllAni()
    {
        foreach (AnimationLoader iter in loaders)
        {
            if (iter != null)
            {
                iter.LoadAllAni();
            }
        }        
    }

}
