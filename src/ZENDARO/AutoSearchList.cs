/*
 * A hidden list that refuses focus and finds items by the start of their display text. Mouse
 * presses, moves and releases go only to the touch tool and skip base handling. SelectByPrefix
 * moves the data manager's Position to the first match, keeping SelectedIndex in step, and clears
 * the selection when nothing matches.
 */
using System;
using System.Collections.Generic;
using EvreRex;
using System.Windows.Forms;
using System.ComponentModel;


internal sealed class AutoSearchList : EvreRex.TouchList
{
    public AutoSearchList()
    {
        // Turning off the Selectable style keeps the control from taking focus, and it starts
        // hidden until shown.
        this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);

        this.Visible = false;
    }

    protected override bool FocusMe()
    {
        return false;
    }

    /// <summary>
    /// OnMouseDown
    /// </summary>
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        // Forwards only to the touch tool, and does nothing at design time or without a tool.
        if (m_TouchTool != null && !IsDesignMode)
        {
            m_TouchTool.MouseDown(e);
        }
    }

    /// <summary>
    /// OnMouseMove
    /// </summary>
    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
    {
        if (m_TouchTool != null && !IsDesignMode)
        {
            m_TouchTool.MouseMove(e);
        }
    }

    /// <summary>
    /// OnMouseUp
    /// </summary>
    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
        if (m_TouchTool != null && !IsDesignMode)
        {
            m_TouchTool.MouseUp(e);
        }
    }

    /// <summary>
    /// Returns true only when DataManager exists, DisplayMember is empty and some item's ToString
    /// begins with value; with a DisplayMember set it returns false.
    /// </summary>
    public bool ContainsPrefix(string value)
    {
        if (DataManager != null)
        {
            if (string.IsNullOrEmpty(DisplayMember))
            {
                for (int ttt = 0; ttt < DataManager.List.Count; ttt++)
                {
                    // Unlike SelectByPrefix, this IndexOf is culture-sensitive and case-sensitive;
                    // an empty value matches at 0, so any item counts.
                    if (DataManager.List[ttt].ToString().IndexOf(value) == 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Selects the first item whose display text starts with value, ignoring case, and returns
    /// whether one matched; e.g. items "Apple", "apricot" with value "AP" select index 0. A null
    /// DataManager returns false and leaves the selection alone.
    /// </summary>
    public bool SelectByPrefix(string value)
    {
        if (DataManager != null)
        {
            bool found = false;

            if (!string.IsNullOrEmpty(DisplayMember))
            {
                for (int tt = 0; tt < DataManager.List.Count; tt++)
                {
                    // The display text is the DisplayMember property read through the data
                    // manager's item properties; if that property isn't found, no item matches.
                    PropertyDescriptorCollection propDescrC = DataManager.GetItemProperties();
                    PropertyDescriptor propDescr = propDescrC.Find(DisplayMember, false);
                    if (propDescr != null && propDescr.GetValue(DataManager.List[tt]).ToString().IndexOf(value, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        if (SelectedIndex != tt)
                        {
                            // When selection and Position disagree, both are set and the change is
                            // raised here; otherwise only Position moves.
                            if (SelectedIndex != DataManager.Position)
                            {
                                DataManager.Position = tt;
                                SelectedIndex = tt;
                                OnSelectedIndexChanged(SelectionType.Item);
                            }
                            else
                            {
                                DataManager.Position = tt;
                            }
                        }

                        found = true;

                        break;
                    }
                }
            }
            else
            {
                for (int ttt = 0; ttt < DataManager.List.Count; ttt++)
                {
                    // Without a DisplayMember, the item's own ToString is the display text.
                    if (DataManager.List[ttt].ToString().IndexOf(value, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        if (SelectedIndex != ttt)
                        {
                            if (SelectedIndex != DataManager.Position)
                            {
                                DataManager.Position = ttt;
                                SelectedIndex = ttt;
                                OnSelectedIndexChanged(SelectionType.Item);
                            }
                            else
                            {
                                DataManager.Position = ttt;
                            }
                        }

                        found = true;

                        break;
                    }
                }
            }

            if (!found)
            {
                // No match clears the selection, raising the change only if something was
                // selected.
                if (SelectedIndex != -1)
                {
                    SelectedIndex = -1;

                    OnSelectedIndexChanged(SelectionType.Item);
                }
            }

            return found;
        }

        return false;
    }
}
