/*
 * Caches one SolidBrush and one Pen per Color in static Hashtables. Each is created on its first
 * request and the same object is returned afterwards, so callers share these objects and must not
 * dispose them.
 */
using System.Collections;

using System.Drawing;
using System.Drawing.Text;

namespace EvreRex
{
    class PenBrushUtils
    {
        public static Hashtable m_Brushes = new Hashtable();
		public static Hashtable m_Pens = new Hashtable();

        public static SolidBrush GetSolidBrush(Color aclr)
        {
            if (!m_Brushes.ContainsKey(aclr))
            {
                m_Brushes.Add(aclr, new SolidBrush(aclr));
            }
            return m_Brushes[aclr] as SolidBrush;
        }

		public static Pen GetPen(Color aclr)
		{
			if (!m_Pens.ContainsKey(aclr))
			{
				m_Pens.Add(aclr, new Pen(aclr));
			}
			return m_Pens[aclr] as Pen;
		}
    }
}
