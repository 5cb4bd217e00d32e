/*
 * Fills one competitor row from a SnatchingCompetitorInfo and, when the row is clicked, asks the
 * snatching manager to start a fight against that competitor. SetInfo takes display data from a
 * monster group record when the entry is marked fake, or from the info itself otherwise. It then
 * stores the fake flag and role ID, which OnClick sends together with the manager's current
 * diamond type.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.SnatchingModule;
using Assets.Core;
using Assets.GameLogic.GameModules.InlayModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.DataModule;

public class SnatchingCompetitor : MonoBehaviour 
{
	public UISprite HeadIcon;
	public UILabel Level;
	public UILabel Name;
	public UILabel FightAbility;
	public UILabel Prob;
	public UISprite Diamond;
	public UISprite Armyrank;
	
	/// <summary>
	/// Saved by SetInfo so that OnClick can tell the manager whether the target is a monster group
	/// or a real player.
	/// </summary>
	bool _isFakePlayer;
	uint _roleID;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetInfo(SnatchingCompetitorInfo info)
	{
		_isFakePlayer = info.IsFakePlayer;
		if(info.IsFakePlayer)
		{
			// For a fake entry the role ID is cast to short and used as a monster group key. If no
			// group is found, the name, level, power, rank and head icon keep whatever they showed
			// before.
			MonsterGroupData mgData = Module<MonsterGroupMgr>.Instance.GetMonsterGroupData((short)info.RoleID);
			if (mgData != null)
			{
				Name.text = mgData.name;
				Level.text = "Lv." + mgData.level;
				FightAbility.text = string.Format(Localization.GetString("snatch_fightpower"), mgData.fightPower);
				Armyrank.spriteName = "armyrank_" + mgData.rank;
				HeadIcon.spriteName = CharacterManager.GetCharacterIcon(mgData.iconID);
			}
		}
		else
		{
			Name.text = info.Name;
			Level.text = "Lv." + info.Level;
			FightAbility.text = string.Format(Localization.GetString("snatch_fightpower"), info.CombatAbility);
			Armyrank.spriteName = "armyrank_" + info.ArmyRank;
			// A real player's head icon comes from the base role data looked up by BaseID, not by
			// the role ID.
			RoleBaseParam baseData = Module<CharacterManager>.Instance.GetPlayerData((short)info.BaseID);
			HeadIcon.spriteName = CharacterManager.GetCharacterIcon(baseData.iconID);
		}
		
		Prob.text = string.Format(Localization.GetString("snatch_prob"), info.SuRate);
		Diamond.spriteName = Module<SnatchingManager>.Instance.GetCurrentDiamondPieceIcon();
		
		_roleID = info.RoleID;
	}
	
	void OnClick()
	{
		// A click does nothing unless CanSnatch is true. The row's shown name is stored as
		// TmpEnemyName only after the request is sent.
		if(Module<SnatchingManager>.Instance.CanSnatch())
		{
			DiamondType type = Module<SnatchingManager>.Instance.CurDiamType;
			Module<SnatchingManager>.Instance.RequestFighting(_isFakePlayer, (int)_roleID, false, type);
			Module<SnatchingManager>.Instance.TmpEnemyName = Name.text;
		}
	}
}
