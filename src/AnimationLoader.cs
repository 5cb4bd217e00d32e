/*
 * Keeps a table of animation names and resource paths, and loads those clips into the object's
 * legacy Animation component on demand. In Awake the component registers with the AnimationMgr
 * singleton, and it unregisters in OnDestroy. When the current state is named "BattleState", it
 * loads every clip at once. Clips are loaded by path through ResourceMgr and added under their
 * table name, and a name the Animation already holds is skipped. DestroyAni removes loaded clips
 * but keeps a fixed set of base clip names.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AniMap
{
    public string strAniName;
    public string strResPath;
}



public class AnimationLoader : MonoBehaviour
{
    /// <summary>
    /// The table is searched from index 0 onward, and the first entry whose name matches wins.
    /// </summary>
    public AniMap[] ani = new AniMap[10];

    void Start()
    {
       
    }

    void Awake()
    {
        AnimationMgr.instance.RegisterAniLoader(this);

        if (Assets.Core.StateManager.Instance.CurrentState().Name() == "BattleState")
        {
            //在战斗中加载所有动画吧
            LoadAllAni();
        }

    }

    void OnDestroy()
    {

        AnimationMgr.instance.UnRegiesterAniLoader(this);
    }

    /// <summary>
    /// Scans linearly and returns the path of the first entry with that name, or null when none
    /// matches. For example, with two "run" entries, the first one's path is returned.
    /// </summary>
    public string LookupAniResPath(string strName)
    {
        string strResPath = null;
        for (int i = 0; i < ani.Length; ++i )
        {
            if(ani[i].strAniName == strName)
            {
                strResPath = ani[i].strResPath;
                break;
            }
        }

        return strResPath;
    }

	public void LoadAllAni ()
	{
		if (this.gameObject != null)
		{
			if (this.gameObject.animation != null)
			{
				for (int i = 0; i < this.ani.Length; ++ i)
				{
					AnimationState a = this.gameObject.animation[this.ani[i].strAniName];
					// A state with this name already exists, so the clip is already loaded and
					// adding it again is skipped.
					if (a != null)
					{
						continue;
					}
					
					// Entries with an empty path or an empty name are ignored.
					if (this.ani[i].strResPath == string.Empty || this.ani[i].strAniName == string.Empty )
					{
						continue;
					}
					
					AnimationClip obj = ResourceMgr.Load(this.ani[i].strResPath) as AnimationClip;

					if (obj != null)
					{
						this.gameObject.animation.AddClip(obj, this.ani[i].strAniName);
					}
				}
			}
		}
	}

	public void LoadAni (string aniName)
	{
		string resPath = this.LookupAniResPath(aniName);
		
		if (resPath != null)
		{
			if (this.gameObject != null)
			{
				if (this.gameObject.animation != null)
				{
					AnimationState a = this.gameObject.animation[aniName];
					if (a != null)
					{
						return;
					}
					
					// An empty path counts as "no clip", so nothing is loaded.
					if (resPath == string.Empty)
					{
						return;
					}
					
					// A failed load yields a null clip, which is not added.
					AnimationClip obj = ResourceMgr.Load(resPath) as AnimationClip;

					if (obj != null)
					{
						this.gameObject.animation.AddClip(obj, aniName);
					}
				}
				
			}
			
		}

	}

	public void DestroyAni ()
	{
		if (this.gameObject != null)
		{
			if (this.gameObject.animation != null)
			{
				// Names are collected first and removed after the loop, so the Animation is not
				// changed while it is being enumerated.
				List<string> aniList = new List<string>();
				
				foreach(AnimationState aState in this.gameObject.animation)
				{
					if (aState == null)
					{
						continue;
					}
					
					if (aState.clip == null)
					{
						continue;
					}
					
					// Clips with these names stay loaded, and every other named clip is removed.
					if (aState.clip.name == "run" || aState.clip.name == "walk" 
                        || aState.clip.name == "attack01" || aState.clip.name == "ready" 
						|| aState.clip.name == "stand" || aState.clip.name == "male-zs")
					{
					    continue;
					}
					aniList.Add(aState.clip.name);
				}
				
				foreach(string iter in aniList)
				{
					this.gameObject.animation.RemoveClip(iter);	
				}
			}
		}
	}
    
}
