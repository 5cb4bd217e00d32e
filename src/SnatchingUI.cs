/*
 * Drives the snatching window. While the window is open, it listens to the snatching manager's
 * RefreshEvent and redraws the attempt counter, competitor list or record list, depending on the
 * reason given. Opening the window subscribes, requests the record list, hides the bottom buttons
 * and chat, reselects the tab for the current diamond type and draws everything from the manager's
 * cached data. If the manager holds a fight result to show, it also requests a new competitor list
 * and posts a win or loss notice, with flying piece icons for each piece won. Closing the window
 * unsubscribes.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.SnatchingModule;
using Assets.GameLogic.GameModules.InlayModule;
using Assets.Core;
using System.Collections.Generic;

public class SnatchingUI : MonoBehaviour 
{
	public UILabel SnatchingTimes;
	public UILabel SnatchedTimes;
	public UILabel Tip;
	public SnatchingCompetitorList CompetitorList;
	public SnatchingRecordList RecordList;
	public BoxCollider CachedCollider;
	public SnatchingTab[] Tabs;
	
	// Use this for initialization
	void Start () 
	{		
		CachedCollider.enabled = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Checked every frame: the collider is on only while a scene is loading and off otherwise.
		if(SceneLoading.Instance.IsLoading())
		{
			if(!CachedCollider.enabled)
			{
				CachedCollider.enabled = true;
			}
		}
		
		if(!SceneLoading.Instance.IsLoading())
		{
			if(CachedCollider.enabled)
			{
				CachedCollider.enabled = false;
			}
		}
	}
	
	void OnUIToggle(UIBlock ui)
	{
		if(ui.Opened)
		{
			Module<SnatchingManager>.Instance.RefreshEvent += RefreshView;
			
			Module<SnatchingManager>.Instance.RequestRecordList();
			
			GetComponent<UIBlock>().KeepInStack = false;
			MainUI.Instance.ButtonController.ShowButtons(false);//隐藏底部button
			MainUI.Instance.ButtonController.ShowChatTable(false);//隐藏聊天窗口;
			
			// Resets every tab's background and clears SelectedTab before the tab matching the
			// current diamond type is selected. That Select(true) call also sends a competitor
			// list request.
			ClearTabState();
			DiamondType type = Module<SnatchingManager>.Instance.CurDiamType;
			if(Tabs != null)
			{
				for(int i = 0; i < Tabs.Length; ++i)
				{
					SnatchingTab tab = Tabs[i];
					if(tab.Diamond == type)
					{
						tab.Select(true);
						break;
					}
				}
			}
			
			// These draw from the manager's cached lists at once. The lists requested above arrive
			// later through RefreshView.
			RefreshCompetitorList();
			RefreshRecordList();
			RefreshInfo();
			
			bool showResult = Module<SnatchingManager>.Instance.ShowFightResult;
			if(showResult)
			{
				Module<SnatchingManager>.Instance.RequestCompetitorList(type);
				
				CProto.CMD_ROB_FIGHT_RESULTSC result = Module<SnatchingManager>.Instance.FightResult;
				int win = result.m_dwWin;
				// The piece type is offset by two for the diamond name and by one for the icon's
				// DiamondType. With a type of 0, name index 2 and DiamondType value 1 are used.
				int pieceType = (int)result.m_dwGemType;
				int pieceCnt = result.m_dwRobCnt;
				string msg = string.Empty;
				if(win == 1)
				{
					if(pieceCnt == 0)
					{
						msg = Localization.GetString("snatch_fight_winnopiece");
					}
					else
					{
						msg = string.Format(Localization.GetString("snatch_fight_win"),
							pieceCnt,
							Module<InlayManager>.Instance.GetDiamondName(pieceType + 2));
						
						for(int i = 0; i < pieceCnt; ++i)
						{
							// One flying icon is added per piece robbed, so a count of 3 sends
							// three icons toward the forge.
							IconFlyin.Instance.AddIcon(
								Module<InlayManager>.Instance.GetPieceIcon((DiamondType)(pieceType + 1),true),
								IconFlyin.FlyTarget.forge, false);
						}
					}
				}
				else
				{
					msg = Localization.GetString("snatch_fight_lose");
				}
				
				UIMsgCenter.Notify(msg,false);
			}
		}
		else
		{
			// Unsubscribes so that a closed window no longer redraws on manager events.
			Module<SnatchingManager>.Instance.RefreshEvent -= RefreshView;
		}
	}
	
	void ClearTabState()
	{
		for(int i = 0; i < Tabs.Length; ++i)
		{
			SnatchingTab tab = Tabs[i];
			tab.Select(false);
		}
	}
	
	void OnRefreshClick()
	{
		DiamondType type = Module<SnatchingManager>.Instance.CurDiamType;
		Module<SnatchingManager>.Instance.RequestCompetitorList(type);
	}
	
	/// <summary>
	/// Reasons other than these three are ignored.
	/// </summary>
	void RefreshView(SnatchingRefreshReason reason)
	{
		if(reason == SnatchingRefreshReason.SnatchingInfo)
		{
			RefreshInfo();
		}
		else if(reason == SnatchingRefreshReason.CompetitorList)
		{
			RefreshCompetitorList();
		}
		else if(reason == SnatchingRefreshReason.RecordList)
		{
			RefreshRecordList();
		}
	}
	
	void RefreshInfo()
	{
		uint max = Module<SnatchingManager>.Instance.MaxSnatchingTimes;
		uint cur = Module<SnatchingManager>.Instance.SnatchedTimes;
		
		// The counter shows snatched over maximum, for example 2/5, inserted as one string into
		// the localized format.
		string times = string.Format(Localization.GetString("snatch_attackTimes"), cur + "/" + max);
		SnatchingTimes.text = times;
		
		string tipString = string.Format(Localization.GetString("snatch_tip"), max);
		Tip.text = tipString;
		// SnatchedTimes is hidden on every refresh.
		SnatchedTimes.enabled = false;
	}
	
	void RefreshRecordList()
	{
		List<SnatchingRecordInfo> infoList = Module<SnatchingManager>.Instance.RecordInfoList;
		RecordList.ResetRecordList(infoList);
	}
	
	void RefreshCompetitorList()
	{
		List<SnatchingCompetitorInfo> infoList = Module<SnatchingManager>.Instance.CompetitorInfoList;
		CompetitorList.ResetList(infoList);
	}
}
