/*
 * Describes a reference model that holds one load and two distinct short models.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface ISSLTRefModel:IRefModel
    {
          ILoadModel Load { get; }

          IShortModel Short1 { get; }

          IShortModel Short2 { get; }
    }
}
