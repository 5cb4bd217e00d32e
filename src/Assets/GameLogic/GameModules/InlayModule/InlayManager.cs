/*
 * Turns numeric diamond ids into localized names and diamond types into piece sprite names, both
 * by formatting an enum member's name into a string key.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.InlayModule
{
    public enum DiamondType
    {
        None,
        GreenDiamond,
        BlueDiamond,
        PurpleDiamond,
        OrangeDiamond,
        RedDiamond
    }

    /// <summary>
    /// 镶嵌模块。宝石名字的编号是 DiamondType + 1（服务器的宝石类型 + 2），碎片图标按 DiamondType。
    /// </summary>
    public class InlayManager : Module<InlayManager>
    {
        public string GetDiamondName(int diamondID)
        {
            // The id is shifted down by one before the cast: id 2 gives GreenDiamond and the key
            // "inlay_diamond_GreenDiamond"; an id outside 1 to 6 has no member, so the key ends in
            // the bare number, for example id 8 gives "inlay_diamond_7".
            return Localization.GetString("inlay_diamond_" + (DiamondType)(diamondID - 1));
        }

        // 宝石碎片图标，small 时用小图
        public string GetPieceIcon(DiamondType type, bool small)
        {
            // For example, BlueDiamond with small true gives "piece_BlueDiamond_s", and with small
            // false gives "piece_BlueDiamond".
            return "piece_" + type + (small ? "_s" : string.Empty);
        }
    }
}
