/*
 * Shows one entry of the snatch record list and lets the player fight back against the role named
 * in it. SetRecord keeps the role ID and piece type so that OnClick can send them to the manager
 * with the revenge flag set. OnPress tints the Revenge label while it is held.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.SnatchingModule;
using Assets.GameLogic.GameModules.InlayModule;
using Assets.Core;

public class SnatchingRecord : MonoBehaviour
{
	public UISprite WinOrLost;
	public UISprite Background;
	public UILabel Content;
	public UILabel Revenge;
	
	uint _roleID;
	DiamondType _gemType;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void SetRecord(SnatchingRecordInfo info)
	{
		_roleID = info.RoleID;
		_gemType = info.PieceType;
		
		WinOrLost.enabled = false;
		Background.spriteName = "rank_theme";
		
		// The message always uses the lose text with a count of 1. The diamond name is looked up
		// with the piece type value plus one, so a type value of 0 asks for name 1.
		string content = string.Format(Localization.GetString("snatch_record_lose"), info.Name, 1, 
			Module<InlayManager>.Instance.GetDiamondName((int)_gemType+1));
		Content.text = content;
	}
	
	void OnPress(bool press)
	{
		if(press)
		{
			// A press shows the lighter tint, and releasing restores the darker one.
			Revenge.color = new Color(250f/255, 200f/255, 110f/255);
		}
		else
		{
			Revenge.color = new Color(249f/255, 184f/255, 61f/255);
		}
	}
	
	void OnClick()
	{
		Module<SnatchingManager>.Instance.RequestFighting(false, (int)_roleID, true, _gemType);
	}
}
