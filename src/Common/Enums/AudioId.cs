/*
 * Each member's value is an audio table row id, so AudioId.Close looks up row 2; the ids run from
 * 1 to 30 without gaps.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// audio表的行id，成员名为该行的枚举名
    /// </summary>
    public enum AudioId
    {
        Button = 1,
        Close = 2,
        Word = 3,
        WordSign = 4,
        Hint = 5,
        PassLevel = 6,
        PassLevelFirwords = 7,
        Error = 8,
        Right = 9,
        ItemGet = 10,
        XiuWeiPromote = 11,
        HongBaoLaiLa = 12,
        BgmMain = 13,
        XianYou_LvDongBin_1 = 14,
        XianYou_LvDongBin_2 = 15,
        XianYou_HeXianGu_1 = 16,
        XianYou_HeXianGu_2 = 17,
        XianYou_TieGuaiLi_1 = 18,
        XianYou_TieGuaiLi_2 = 19,
        XianYou_HanXiangZi_1 = 20,
        XianYou_HanXiangZi_2 = 21,
        XianYou_NeZha_1 = 22,
        XianYou_NeZha_2 = 23,
        XianYou_ErLangShen_1 = 24,
        XianYou_ErLangShen_2 = 25,
        XianYou_TaiBaiJinXing_1 = 26,
        XianYou_TaiBaiJinXing_2 = 27,
        XianYou_ChangE_1 = 28,
        XianYou_ChangE_2 = 29,
        /// <summary>
        /// ZhiNv has only the _1 entry, unlike the XianYou pairs above it.
        /// </summary>
        XianYou_ZhiNv_1 = 30,
    }
}
