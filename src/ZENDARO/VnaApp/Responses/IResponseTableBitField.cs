/*
 * A 16-bit flag mask (ushort) with set, clear, toggle, fill and test operations. Tests accept an
 * enum flag or a raw value. The mask can be shown as binary, decimal or hex text.
 */
namespace ZENDARO.VnaApp.Responses
{
    public interface IResponseTableBitField
    {
        ushort Mask { get; set; }
        bool AllOn(VnaEnum.ParamDefEnum flg);
        bool AllOn(ushort flg);
        bool AnyOn(ushort flg);
        bool AnyOn(VnaEnum.ParamDefEnum flg);
        void ClearField();
        void FillField();
        bool IsEqual(VnaEnum.ParamDefEnum flg);
        void SetOff(VnaEnum.ParamDefEnum flg);
        void SetOn(VnaEnum.ParamDefEnum flg);
        void SetToggle(VnaEnum.ParamDefEnum flg);
        string ToStringBin();
        string ToStringDec();
        string ToStringHex();
    }
}
