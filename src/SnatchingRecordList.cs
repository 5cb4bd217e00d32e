/*
 * Rebuilds a vertical list of record rows. ResetRecordList destroys every child and creates one
 * prefab per record, then passes each record to the SnatchingRecord at the same child index.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.SnatchingModule;

public class SnatchingRecordList : MonoBehaviour 
{
	public GameObject RecordPrefab;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void ResetRecordList(List<SnatchingRecordInfo> recordInfoList)
	{
		ResetRecordCount(recordInfoList.Count);
		
		// After the reset, childCount equals the record count, so record i always goes to child i.
		for(int i = 0; i < transform.childCount; ++i)
		{
			SnatchingRecord widget = transform.GetChild(i).GetComponent<SnatchingRecord>();
			if(widget != null)
			{
				widget.SetRecord(recordInfoList[i]);
			}
		}
	}
	
	void ResetRecordCount(int count)
	{
		while(transform.childCount > 0)
		{
			// DestroyImmediate is needed here because a deferred Destroy would not lower
			// childCount and the loop would never end.
			GameObject go = transform.GetChild(transform.childCount - 1).gameObject;
			DestroyImmediate(go);
		}
		
		while(transform.childCount < count)
		{
			GameObject go = NGUITools.AddChild(gameObject, RecordPrefab);
			// Rows step 80 units down. Child index 0 sits at y 0, and index 2 sits at y -160.
			go.transform.localPosition = new Vector3(0f, -80f * (transform.childCount - 1), 0f);
		}
	}
}
