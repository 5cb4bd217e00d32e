/*
 * Acts as one of a group of tabs, each bound to a diamond type, with the static SelectedTab
 * holding the active one. Selecting a tab deselects the previous one, requests the competitor list
 * for its diamond type, records that type as current and highlights its background.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.InlayModule;
using Assets.GameLogic.GameModules.SnatchingModule;
using Assets.Core;

public class SnatchingTab : MonoBehaviour 
{
	/// <summary>
	/// Shared by every tab instance, so setting one tab as selected replaces the reference to any
	/// other.
	/// </summary>
	public static SnatchingTab SelectedTab;
	public UISlicedSprite Backround;
	public DiamondType Diamond = DiamondType.GreenDiamond;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void Select(bool selected)
	{
		if(selected)
		{
			if(SelectedTab != null)
			{
				SelectedTab.Select(false);
			}
			SelectedTab = this;
			
			Module<SnatchingManager>.Instance.RequestCompetitorList(Diamond);
			Module<SnatchingManager>.Instance.CurDiamType = Diamond;
			
			if(Backround != null)
			{
				Backround.spriteName = "autobattle_timehl";
			}
		}
		else
		{
			if(Backround != null)
			{
				Backround.spriteName = "autobattle_timenormal";
			}
			
			// The shared reference is cleared only if it points at this tab, so deselecting an
			// inactive tab leaves the active one in place.
			if(SelectedTab == this)
			{
				SelectedTab = null;
			}
		}
	}
	
	void OnClick()
	{
		// Clicking the tab that is already selected does nothing, so its list is not requested
		// again.
		if(SelectedTab != this)
		{
			Select(true);
		}
	}
}
