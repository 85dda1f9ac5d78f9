using System.Collections;

/// <summary>
/// A method that receives a list.
/// </summary>
/// <param name="list">The list.</param>
internal delegate void ListCallback(IList list);
