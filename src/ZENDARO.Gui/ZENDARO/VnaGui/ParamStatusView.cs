/*
 * Declares a three-value toggle state and a two-value visibility state.
 */
namespace ZENDARO.VnaGui
{
	public enum ToggleState
	{
		Toggle_1, Toggle_2, Toggle_3
	}

	public enum ParamStatusView
	{
		Invisibled, Visibled
	}
}
