using System;
using System.Collections;
using System.Collections.Generic;

namespace EvreRex.RoundComboBox
{
    /// <summary>
    /// A user defined list factory method.
    /// </summary>
    /// <param name="originalDataSource">The original data source.</param>
    /// <param name="textBoxText">Text of the host <c>RoundTextBox</c> text box.</param>
    /// <param name="currentSearchText">The actual <c>search text</c>, in it will be the part of <paramref name="textBoxText"/> starting from the position where the <c>AutoCompletion</c> is activated (the <c>current position</c>).</param>
    /// <returns>The new search list (filtered data source), each time the <c>AutoCompletion is making a search</c>.</returns>
    /// 
    /// <see cref="RoundComboBox"/>
    public delegate IList FilteredListFactory(object originalDataSource, String textBoxText, ref String currentSearchText);
}
