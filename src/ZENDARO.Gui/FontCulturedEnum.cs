/*
 * Two font enums follow the same pattern. Sizes run 8, 9, 10, 11, 12 and 14, and each size has a
 * bold value followed by a regular value. FontTypeEnum repeats this pattern for Arial (0–11) and
 * then Gulim (12–23), so each Gulim value is 12 more than its Arial twin. For example, GulimBold10
 * is 16 and ArialBold10 is 4. FontCulturedEnum uses the same numbers as the Arial entries.
 */
namespace ZENDARO.Gui
{
    public enum FontCulturedEnum
    {
        Bold8 = 0,
        Regular8 = 1,
        Bold9 = 2,
        Regular9 = 3,
        Bold10 = 4,
        Regular10 = 5,
        Bold11 = 6,
        Regular11 = 7,
        Bold12 = 8,
        Regular12 = 9,
        Bold14 = 10,
        Regular14 = 11,
    }

    public enum FontTypeEnum
    {
        ArialBold8 = 0,
        ArialRegular8 = 1,
        ArialBold9 = 2,
        ArialRegular9 = 3,
        ArialBold10 = 4,
        ArialRegular10 = 5,
        ArialBold11 = 6,
        ArialRegular11 = 7,
        ArialBold12 = 8,
        ArialRegular12 = 9,
        ArialBold14 = 10,
        ArialRegular14 = 11,
        GulimBold8 = 12,
        GulimRegular8 = 13,
        GulimBold9 = 14,
        GulimRegular9 = 15,
        GulimBold10 = 16,
        GulimRegular10 = 17,
        GulimBold11 = 18,
        GulimRegular11 = 19,
        GulimBold12 = 20,
        GulimRegular12 = 21,
        GulimBold14 = 22,
        GulimRegular14 = 23
    }
}
