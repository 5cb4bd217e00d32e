/*
 * Tracks the dungeon walk: the current node, the event-processing and suspended flags, and output
 * totals per type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.GameLogic.GameModules.DungeonModule
{
    // 遍历路线上的一个节点
    public class LinkNode
    {
        public string BattleScene;
    }

    /// <summary>
    /// 副本遍历状态：当前节点、是否正在处理事件、各类产出累计，挂起后停止遍历。
    /// </summary>
    public class LinkState
    {
        public LinkNode Current = new LinkNode();
        public bool EventProcessing;
        public bool Suspended;
        public Dictionary<int, int> Outputs = new Dictionary<int, int>();

        public void AddOutput(int type, int value)
        {
            int total;
            // TryGetValue leaves total at 0 for a new type, so AddOutput(3, 5) followed by
            // AddOutput(3, 2) stores 7.
            Outputs.TryGetValue(type, out total);
            Outputs[type] = total + value;
        }

        public void Suspend()
        {
            // Only sets the flag; nothing in this class clears it.
            Suspended = true;
            Debug.Log("LinkState suspended");
        }
    }
}
