/*
 * Redeclares the four System.Object members under EditorBrowsable(Never), so types inheriting this
 * interface hide Equals, GetHashCode, GetType and ToString from editor completion lists.
 */
using System;
using System.ComponentModel;

namespace ZENDARO.Ham
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IHideObjectMembers
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool Equals(object obj);

        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetHashCode();

        [EditorBrowsable(EditorBrowsableState.Never)]
        Type GetType();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string ToString();
    }
}
