// Stand-in for PInvoke.CursorKeeper, the cursor helper of the Windows CE driver wrapper library:
// shows the given cursor while it lives and puts the previous one back when it is disposed.
using System;
using System.Windows.Forms;

namespace PInvoke
{
    public sealed class CursorKeeper : IDisposable
    {
        private readonly Cursor _previous;

        public CursorKeeper(Cursor cursor)
        {
            _previous = Cursor.Current;
            Cursor.Current = cursor;
        }

        public void Dispose()
        {
            Cursor.Current = _previous;
        }
    }
}
