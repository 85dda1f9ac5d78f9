/*
 * An abstract class whose one member is a public parameterless constructor.
 */
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
	public abstract class Factory
	{
		public Factory()
		{
		}
	}
}
