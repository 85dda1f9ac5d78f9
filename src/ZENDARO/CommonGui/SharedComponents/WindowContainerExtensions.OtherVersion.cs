/*
 * An abstract class containing only a public parameterless constructor.
 */
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
	public abstract class WindowContainerExtensions
	{
		public WindowContainerExtensions()
		{
		}
	}
}
