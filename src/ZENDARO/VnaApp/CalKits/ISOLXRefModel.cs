/*
 * Describes a reference model that adds open, short and load standard models.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface ISOLXRefModel:IRefModel
    {
          IOpenModel Open { get; }

          IShortModel Short { get; }

          ILoadModel Load { get; }
    }
}
