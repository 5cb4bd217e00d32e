/*
 * Rebuilds a vertical list of competitor rows. ResetList destroys every existing child and creates
 * one prefab per info entry, then hands each entry to the SnatchingCompetitor on the child at the
 * same index.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.SnatchingModule;

public class SnatchingCompetitorList : MonoBehaviour
{
	public GameObject CompetitorPrefab;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void ResetList(List<SnatchingCompetitorInfo> infoList)
	{
		ResetCompetorCnt(infoList.Count);
		
		for(int i = 0; i < infoList.Count; ++i)
		{
			SnatchingCompetitor widget = transform.GetChild(i).GetComponent<SnatchingCompetitor>();
			if(widget != null)
			{
				widget.SetInfo(infoList[i]);
			}
		}
	}
	
	void ResetCompetorCnt(int count)
	{
		// Children are destroyed immediately so that childCount drops at once. A deferred Destroy
		// would leave this loop running forever.
		while(transform.childCount > 0)
		{
			GameObject go = transform.GetChild(transform.childCount - 1).gameObject;
			DestroyImmediate(go);
		}
		
		while(transform.childCount < count)
		{
			GameObject go = NGUITools.AddChild(gameObject, CompetitorPrefab);
			// Rows are spaced 120 units downward. The first child (childCount 1) sits at y 0, and
			// the third sits at y -240.
			go.transform.localPosition = new Vector3(0f, -120f * (transform.childCount - 1), 0f);
		}
	}
}
