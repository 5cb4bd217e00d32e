/*
 * Handles a map event that is opened once: touching plays enable and then normal animations,
 * activating disables the collider and waits for the server's map event result. On success it
 * plays the activate animations, posts notices for a cost item, up to four items and each nonzero
 * currency, experience or standing amount, records those amounts in the dungeon state, starts a
 * battle one second later when a monster group or player rank is present, and spawns an effect on
 * both models. On failure the collider is re-enabled so the event can be tried again. The Begin
 * coroutine shows an already-opened state, and CreateAppearance loads the model from TreasureData
 * by BindId.
 */
using System.Collections;
using UnityEngine;
using CProto;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.PackModule;

public class TreasureEvent : TraverseEvent
{
    /// <summary>
    /// effect is spawned on success; battleEffect takes its place when the result leads to a
    /// battle.
    /// </summary>
    public GameObject   effect;
    public GameObject   battleEffect;

    public override void Touch()
    {
        // The collider's enabled flag marks the event as not yet opened; once Activate clears it,
        // Touch, PostTouch and Activate do nothing.
        if (collider.enabled)
        {
            AudioManager.Instance.PlayEffect("E19");
            DRAVEVANHelper.DoAction(_widgetAnimation, enableAnimName, true, false);
            DRAVEVANHelper.DoAction(_gizmoAnimation, enableAnimName, true, false);
        }
    }

    public override void PostTouch()
    {
        if (collider.enabled)
        {
            DRAVEVANHelper.DoAction(_widgetAnimation, normalAnimName, true, false);
            DRAVEVANHelper.DoAction(_gizmoAnimation, normalAnimName, true, false);
        }
    }

    public override void Activate()
    {
        if (collider.enabled)
        {
            // Cleared before waiting so a second Activate cannot start another wait; PostActivate
            // re-enables it on failure.
            collider.enabled = false;

            // 等待服务器回包
            UIMsgCenter.WaitForNetMsg(CMD_MAPEVENT_RESULTSC.ID, 2f, 60f);
        }
    }

    public override void PostActivate(CMD_MAPEVENT_RESULTSC result)
    {
        // 结果
        TreasureEventResult treasureResult = result.m_treasureEventResult;
        // A result of 1 is success; any other value takes the failure branch.
        if (result.m_bResult == 1)
        {
            // 宝箱表现回执
            DRAVEVANHelper.DoAction(_widgetAnimation, activateAnimName, false, false);
            DRAVEVANHelper.DoAction(_gizmoAnimation, activateAnimName, false, false);

            // 播表现
            GameObject vfx = effect;

            // Records whether any item, reward or battle message was posted; while it stays null
            // the blank notice is shown. A cost item alone does not set it, so a cost-only result
            // also shows the blank notice.
            string passiveResult = null;
     
            // 主动结果
            if (treasureResult.m_dwCostItem != 0)
            {
                // The cost item ID is narrowed to ushort for GetItemName; an unknown item formats
                // as an empty name.
                string active = string.Format(Localization.GetString("event_treasure_costitem_c"), GetItemName((ushort)treasureResult.m_dwCostItem));
                UIMsgCenter.SystemNotify(active);
            }

            // 物品被动结果
            if (treasureResult.m_wBaseID0 != 0 && treasureResult.m_bCount0 != 0)
            {
                passiveResult = string.Format(Localization.GetString("event_treasure_item_c"), GetItemName(treasureResult.m_wBaseID0), treasureResult.m_bCount0);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_item_n"), GetItemName(treasureResult.m_wBaseID0), treasureResult.m_bCount0);
                UIMsgCenter.Notify(passiveResult);
            }

            if (treasureResult.m_wBaseID1 != 0 && treasureResult.m_bCount1 != 0)
            {
                passiveResult = string.Format(Localization.GetString("event_treasure_item_c"), GetItemName(treasureResult.m_wBaseID1), treasureResult.m_bCount1);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_item_n"), GetItemName(treasureResult.m_wBaseID1), treasureResult.m_bCount1);
                UIMsgCenter.Notify(passiveResult);
            }

            if (treasureResult.m_wBaseID2 != 0 && treasureResult.m_bCount2 != 0)
            {
                passiveResult = string.Format(Localization.GetString("event_treasure_item_c"), GetItemName(treasureResult.m_wBaseID2), treasureResult.m_bCount2);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_item_n"), GetItemName(treasureResult.m_wBaseID2), treasureResult.m_bCount2);
                UIMsgCenter.Notify(passiveResult);
            }

            if (treasureResult.m_wBaseID3 != 0 && treasureResult.m_bCount3 != 0)
            {
                passiveResult = string.Format(Localization.GetString("event_treasure_item_c"), GetItemName(treasureResult.m_wBaseID3), treasureResult.m_bCount3);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_item_n"), GetItemName(treasureResult.m_wBaseID3), treasureResult.m_bCount3);
                UIMsgCenter.Notify(passiveResult);
            }

            // 铜钱播
            if (treasureResult.m_dwCopper != 0)
            {
                // Amounts are cast from the unsigned protocol field to int; a value above
                // int.MaxValue turns negative in both the notice and the recorded output.
                int copper = (int)treasureResult.m_dwCopper;
                passiveResult = string.Format(Localization.GetString("event_treasure_copper_c"), copper);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_copper_n"), copper);
                UIMsgCenter.Notify(passiveResult);

                AudioManager.Instance.PlayEffect("E21");

                LinkState state = Module<DungeonModule>.Instance.State;
                // Each reward type records its amount under its own key in the dungeon state;
                // nothing is recorded when there is no state.
                if (state != null)
                {
                    state.AddOutput(32, copper);
                }
            }

            // 金块
            if (treasureResult.m_dwGold != 0)
            {
                int gold = (int)treasureResult.m_dwGold;
                passiveResult = string.Format(Localization.GetString("event_treasure_gold_c"), gold);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_gold_n"), gold);
                UIMsgCenter.Notify(passiveResult);

                LinkState state = Module<DungeonModule>.Instance.State;
                if (state != null)
                {
                    state.AddOutput(31, gold);
                }
            }

            // 经验
            if (treasureResult.m_dwExp != 0)
            {
                int exp = (int)treasureResult.m_dwExp;
                passiveResult = string.Format(Localization.GetString("event_treasure_exp_c"), exp);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_exp_n"), exp);
                UIMsgCenter.Notify(passiveResult);

                LinkState state = Module<DungeonModule>.Instance.State;
                if (state != null)
                {
                    state.AddOutput(0, exp);
                }
            }

            // 公会贡献
            if (treasureResult.m_dwContribution != 0)
            {
                int contribut = (int)treasureResult.m_dwContribution;
                passiveResult = string.Format(Localization.GetString("event_treasure_contribution_c"), contribut);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_contribution_n"), contribut);
                UIMsgCenter.Notify(passiveResult);

                LinkState state = Module<DungeonModule>.Instance.State;
                if (state != null)
                {
                    state.AddOutput(38, contribut);
                }
            }

            // 声望
            if (treasureResult.m_dwReputation != 0)
            {
                int reputation = (int)treasureResult.m_dwReputation;
                passiveResult = string.Format(Localization.GetString("event_treasure_reputation_c"), reputation);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_reputation_n"), reputation);
                UIMsgCenter.Notify(passiveResult);

                LinkState state = Module<DungeonModule>.Instance.State;
                if (state != null)
                {
                    state.AddOutput(37, reputation);
                }
            }

            // 夜魄铜
            if (treasureResult.m_dwClover != 0)
            {
                int clover = (int)treasureResult.m_dwClover;
                passiveResult = string.Format(Localization.GetString("event_treasure_clover_c"), clover);
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = string.Format(Localization.GetString("event_treasure_clover_n"), clover);
                UIMsgCenter.Notify(passiveResult);

                LinkState state = Module<DungeonModule>.Instance.State;
                if (state != null)
                {
                    state.AddOutput(35, clover);
                }
            }

            // 战斗
            bool worldBattle = false;
            if (treasureResult.m_dwMonsterGroupID != 0)
            {
                vfx = battleEffect;
                worldBattle = true;
                // The monster group ID picks the message pair: 4999 gives the "monster" notices,
                // 5000 and above the "elite" ones.
                if (treasureResult.m_dwMonsterGroupID < 5000)
                {
                    passiveResult = Localization.GetString("event_treasure_monster_c");
                    UIMsgCenter.SystemNotify(passiveResult, true);
                    passiveResult = Localization.GetString("event_treasure_monster_n");
                    UIMsgCenter.Notify(passiveResult, true);
                }
                else
                {
                    passiveResult = Localization.GetString("event_treasure_elite_c");
                    UIMsgCenter.SystemNotify(passiveResult, true);
                    passiveResult = Localization.GetString("event_treasure_elite_n");
                    UIMsgCenter.Notify(passiveResult, true);
                }
            }
            // A player rank also leads to a battle; when both it and a monster group are set, both
            // notices are posted but one suspend and one delayed EnterBattle follow.
            if (treasureResult.m_dwPlayerRank != 0)
            {
                vfx = battleEffect;
                worldBattle = true;
                passiveResult = Localization.GetString("event_treasure_player_c");
                UIMsgCenter.SystemNotify(passiveResult, true);
                passiveResult = Localization.GetString("event_treasure_player_n");
                UIMsgCenter.Notify(passiveResult, true);
            }
            if (worldBattle)
            {
                // The dungeon state is suspended first, and EnterBattle runs one second later
                // through Invoke by name.
                Module<DungeonModule>.Instance.State.Suspend();
                Invoke("EnterBattle", 1f);
            }

            // 无结果提示
            if (string.IsNullOrEmpty(passiveResult))
            {
                passiveResult = Localization.GetString("event_treasure_blank_c");
                UIMsgCenter.SystemNotify(passiveResult);
                passiveResult = Localization.GetString("event_treasure_blank_n");
                UIMsgCenter.Notify(passiveResult);
            }
            // The chosen effect is spawned under the event model and the gizmo model; a missing
            // model leaves that copy at the scene root, and _gizmo must be set.
            StartEffect(transform.Find("Appearance"), vfx);
            StartEffect(_gizmo.transform.Find("Root/Appearance"), vfx);

            // Dungeon type 2 also reports the result to the world map view, when one exists.
            if (Module<DungeonModule>.Instance.DungeonType == 2 && WorldMapView.Instance != null)
            {
                WorldMapView.Instance.OnEliteCopyMonsterEventSucess();
            }
        }
        else
        {
            // Re-enabling the collider lets the player activate the event again.
            collider.enabled = true;

            // Result 6 with a cost item posts a notice naming the item that was lacking.
            if (result.m_bResult == 6 &&
                treasureResult.m_dwCostItem != 0)
            {
                string item = string.Format(Localization.GetString("event_treasure_lackcond_n"), GetItemName((ushort)treasureResult.m_dwCostItem));
                UIMsgCenter.Notify(item);
            }
        }
    }

    /// <summary>
    /// The event counts as opened when its last result succeeded or Param0 is nonzero; the collider
    /// is disabled for an opened event. Unlike the base Begin, it does not call PostTouch.
    /// </summary>
    protected IEnumerator Begin()
    {
        bool bSucc = (_linkEvent.LastResult != null && _linkEvent.LastResult.m_bResult == 1);
        bool showOpen = bSucc || _linkEvent.Param0 != 0;

        collider.enabled = !showOpen;

        yield return new WaitForSeconds(0.1f);

        if (showOpen && _widgetAnimation != null)
        {
            // Enabling the activate state with normalized time 1 shows its last frame, so an
            // opened event appears open without playing the animation.
            _widgetAnimation[activateAnimName].enabled  = true;
            _widgetAnimation[activateAnimName].normalizedTime = 1f;
        }
        if (showOpen && _gizmoAnimation != null)
        {
            _gizmoAnimation[activateAnimName].enabled   = true;
            _gizmoAnimation[activateAnimName].normalizedTime = 1f;
        }
    }

    protected override Transform CreateAppearance(Transform parent, bool isWidget)
    {
        Transform trs = null;
        // BindId is cast to short as the treasure table key; with no data, or an empty resPath, no
        // model is built and null is returned.
        TreasureData data = Module<TreasureDataManager>.Instance.GetTreasureData((short)_linkEvent.BindId);
        if (data != null)
        {
            GameObject obj = null;
            if (!string.IsNullOrEmpty(data.resPath))
            {
                GameObject prefab = PrefabCache.Instance.Load(data.resPath);
                obj = Instantiate(prefab) as GameObject;
                // The new model takes the layer of the parent it is attached to.
                DRAVEVANHelper.SetLayer(obj, parent.gameObject.layer);
            }

            if (obj != null)
            {
                obj.name = "Appearance";
                trs = obj.transform;
            }

            if (trs != null)
            {
                trs.parent = parent;
                // The event model sits slightly up and toward the camera at unit scale; the gizmo
                // model sits at the origin at double scale.
                trs.localPosition = isWidget ? new Vector3(0f, 0.1f, -1f) : Vector3.zero;
                trs.localScale = isWidget ? Vector3.one : new Vector3(2f, 2f, 2f);
                trs.localRotation = Quaternion.identity;
            }
        }
        return trs;
    }

    private string GetItemName(ushort id)
    {
        // Returns null for an unknown ID, which string.Format prints as an empty string.
        ItemData itemData = Module<PackObjManager>.Instance.GetItemData((short)id);
        if (itemData != null)
        {
            return itemData.name;
        }
        return null;
    }

    private void EnterBattle()
    {
        // The battle scene is copied from the current dungeon step before "BattleState" is pushed.
        Module<WorldmapModule>.Instance.BattleScene = Module<DungeonModule>.Instance.State.Current.BattleScene;
        Assets.Core.StateManager.Instance.PushState("BattleState");
    }

    /// <summary>
    /// YES leaves the current state and warps to the main city.
    /// </summary>
    private void OnWarpMainCity(UIMsgBox.Result result)
    {
        // Any other result ID leaves the state unchanged.
        if (result.ResultID == UIMsgBox.ResultID.YES)
        {
            Assets.Core.StateManager.Instance.PopState();
            Module<WorldmapModule>.Instance.WarpMainCity();
        }
    }
}
