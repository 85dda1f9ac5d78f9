/*
 * An abstract class that has only a public parameterless constructor; BasicShapes.cs,
 * IEnumeration.cs and TraceProperties.cs alias its name.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
	public abstract class EnumerableExtensions
	{
		public EnumerableExtensions()
		{
		}
	}
}
