/*
 * Reads button keys from configuration, page by page and button by button, translates each through
 * a resource manager, and pushes the resulting names onto the button groups of a container.
 * GetButtonNamesFromConig builds a key-to-text map by walking numbered setting paths, and
 * UpdateButtonNameWithCulture hands that map to each group's ChangeButtonName.
 */
using System.Collections.Generic;
using System.Text;
using Sonic.MiddleTierFramework.Libs.Configuration;
using System.Resources;
using System.Globalization;

namespace GuiFramework.Interfaces
{
    public class ButtonPageHeper
    {
        public static Dictionary<string, string> GetButtonNamesFromConig(Xmlconfig xcfg, ResourceManager rm, CultureInfo ci)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            int pageTotal = 1;
            while (true)
            {
                int buttonTotal = 1;
                int keyCount = 0;
                while (true)
                {
                    // For page 2, button 3 the path is
                    // "GuiFramework/ButtonArrayPages/Page#2/Button#3". An empty value ends the
                    // current page. A page with no buttons ends the whole scan, so any page after
                    // a numbering gap is never read.
                    string path = string.Format(@"GuiFramework/ButtonArrayPages/Page#{0}/Button#{1}", pageTotal, buttonTotal);

                    string keyName = xcfg.Settings[path].Value;
                    if (keyName == "")
                    {
                        break;
                    }
                    string buttonName = rm.GetString(keyName, ci);
                    // When the resource has no entry for the culture, the key itself becomes the
                    // shown text.
                    if (buttonName == null) { buttonName = keyName; }
                    // Dictionary.Add throws ArgumentException if the same key appears twice, even
                    // on different pages.
                    map.Add(keyName, buttonName);
                    keyCount++;
                    buttonTotal++;
                }

                if (keyCount == 0)
                {
                    break;
                }
                pageTotal++;
            }
            return map;
        }
        public static void UpdateButtonNameWithCulture(ControlContainer btnPages, ResourceManager rm, CultureInfo ci, Xmlconfig xcfg)
        {
            Dictionary<string, string> map = GetButtonNamesFromConig(xcfg, rm, ci);
            // The foreach casts every child to GuiButtonGroup, so a child of any other type raises
            // InvalidCastException.
            foreach (GuiButtonGroup test in btnPages.Controls)
            {
                test.ChangeButtonName(map);
            }
        }
  
    }
}
