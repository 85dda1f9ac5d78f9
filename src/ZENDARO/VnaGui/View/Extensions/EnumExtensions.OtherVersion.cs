/*
 * An abstract class whose only member is a public parameterless constructor.
 */
using ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View.Extensions
{
	public abstract class EnumExtensions
	{
		public EnumExtensions()
		{
		}
	}
}
