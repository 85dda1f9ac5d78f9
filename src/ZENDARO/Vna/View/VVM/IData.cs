/*
 * A real and imaginary IParam pair that can be cloned and cleared.
 */
using ZENDARO.VnaGui.View;


namespace ZENDARO.Vna.View.VVM
{
    public interface IData<T>
    {
        IParam<T> Real { get; set; }

        IParam<T> Imag { get; set; }

        IData<T> Clone();

        void Clear();
    }
}
