/*
 * Describes a reference model that holds three short models and no open or load.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface ISSSTRefModel:IRefModel
    {
          IShortModel Short1 { get; }

          IShortModel Short2 { get; }

          IShortModel Short3 { get; }
    }
}
