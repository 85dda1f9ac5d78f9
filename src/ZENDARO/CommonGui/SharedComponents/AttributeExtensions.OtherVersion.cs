/*
 * An abstract class that declares nothing but a public parameterless constructor.
 */
using ZENDARO.Common.Extensions;

namespace ZENDARO.CommonGui.SharedComponents
{
	public abstract class AttributeExtensions
	{
		public AttributeExtensions()
		{
		}
	}
}
