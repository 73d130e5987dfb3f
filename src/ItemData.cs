/*
 * One parsed item segment of the mission code. Main 1 marks a group's primary object and any other
 * value its second object. ModelID holds the type name that was also used to load the model.
 * GameCtrl groups these by id before building items.
 */
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// Item data.用于初始化游戏时创建单位
    /// </summary>
    public class ItemData
    {
        public ItemType Type;
        /// <summary>
        /// 模型ID
        /// </summary>
        public string ModelID;
        /// <summary>
        /// 主键
        /// </summary>
        public int Main;
        /// <summary>
        /// 初始状态
        /// </summary>
        public ItemState State;
        public bool IsUnlimited;
        public ItemData(ItemType type, int main, string itemCode, ItemState state, bool isUnlimited)
        {
            Type = type;
            Main = main;
            ModelID = itemCode;
            State = state;
            IsUnlimited = isUnlimited;
        }
    }
}
