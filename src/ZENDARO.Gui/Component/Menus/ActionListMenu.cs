/*
 * Shows a titled list of action buttons in a collapsible menu and reports their state changes by
 * key name. CreateButtonList swaps in a new set of keys, reusing existing MenuButton objects where
 * it can. It re-adds them as controls and resolves every header through the resource manager. The
 * title and button captions are treated as resource keys, looked up both when set and on every
 * language update. Each button state change is forwarded as ActionButtonClickedEvent, carrying the
 * button's MenuKeyName and new state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.Component.Menus
{
    public class ActionListMenu : CollapsibleMenu
    {

         #region Properties
         /// <summary>
         /// Keyed by MenuKeyName. SetButtonVisible and DisableButton need it to exist first, since
         /// they index it without a null check.
         /// </summary>
         public Dictionary<string, MenuButton> ButtonList { get; private set; }
         private string _title=" ";
         public string Title
         {
             get
             {
                 return _title;
             }
             set
             {
                 _title = value;
                 // The title is a resource key; the header shows its looked-up text.
                 Header= Common.ResourceManager.Instance.GetString(_title);
             }
         }
         public bool Collapsible
         {
             set
             {
                 // Inverted: Collapsible true means NonCollapsibleMenu false.
                 NonCollapsibleMenu = !value;
             }
         }

         #endregion

         #region Methods

         /// <summary>
         /// create a list of buttons 
         /// </summary>
         /// <param name="list">key = menukeyname, value=shortcutallowed</param>
         public void CreateButtonList(Dictionary<string, bool> list)
         {
             // A null list leaves the current buttons untouched.
             if (list == null)
                 return;
             var newList = new Dictionary<string, MenuButton>();
             var currentButtons = new List<MenuButton>();
             if(ButtonList != null)
             {
                 // Old buttons leave the controls first and are kept as candidates for reuse.
                 foreach (var pair in ButtonList)
                 {
                     RemoveControl(pair.Value);
                     currentButtons.Add(pair.Value);
                 }
                 ButtonList.Clear();
             }
             MenuButton menuButton;
             var counter = 0;
             foreach (var pair in list)
             {
                 // Candidates are reused in place of new buttons. In the single-button case, an
                 // old Save button gets the new key and shortcut flag, and no new button is made.
                 if(counter < currentButtons.Count)
                 {
                     menuButton = currentButtons[counter];
                     currentButtons.RemoveAt(counter);
                     menuButton.MenuKeyName = pair.Key;
                     menuButton.ShortcutAllowed = pair.Value;
                 }
                 else
                 menuButton = new MenuButton(ButtonType.Action)
                                                 {

                                                    ImageResx = ActionButtonImageResx,
                                                    MenuKeyName = pair.Key,
                                                    ShortcutAllowed = pair.Value,
                                                 };
                 counter++;
                 // Keys cannot repeat here because the input is a dictionary.
                 newList.Add(pair.Key, menuButton);
             }
             if(currentButtons.Count>0)
             {
                 // Candidates that were not reused are dropped; they were already removed from the
                 // controls.
                 currentButtons.Clear();
             }
             // Hands over to the private overload, which adds the buttons and refreshes captions.
             CreateButtonList(newList);
         }
         private void CreateButtonList(Dictionary<string, MenuButton> list)
         {
             if(list == null)
                 return;
             ButtonList = list;
             foreach (var pair in ButtonList)
             {
                 AddControl(pair.Value);
             }
             // Runs after adding so the new keys get their translated headers.
             UpdateLanguages();
         }

         public void SetButtonVisible(string name, bool isVisible)
         {
             // Unknown names are ignored.
             if (!ButtonList.ContainsKey(name))
             {
                 return;
             }
             var menuBtn = ButtonList[name];
             MenuButtonVisibility(menuBtn, isVisible);
         }

         public void DisableButton(string name, bool disabled)
         {
             if(!ButtonList.ContainsKey(name))
             {
                 return;
             }
             ButtonList[name].IsInactive = disabled;
         }
         #endregion

         #region Events

        public event EventHandler<TwoParamEventArgs<string, ButtonState>> ActionButtonClickedEvent;

         internal void OnActionButtonClickedEvent(TwoParamEventArgs<string, ButtonState> e)
        {
             var handler = ActionButtonClickedEvent;
             if (handler != null) handler(this, e);
        }
        #endregion

         protected override void InitializeMenus()
         {
             base.InitializeMenus();
             KeyName = "ActionListMenu";
             
         }

         protected override void UpdateLanguages()
         {
             base.UpdateLanguages();
             // Re-reads the title and each button key so a language change updates all captions.
             Header = Common.ResourceManager.Instance.GetString(Title);
            
             if(ButtonList!=null)
             {
                 foreach (var pair in ButtonList)
                 {
                    pair.Value .Header = Common.ResourceManager.Instance.GetString(pair.Value.MenuKeyName);
                 }
             }
         }

         protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
         {
             base.menuButton_StateChangedEvent(sender, e);
             // Every state change is forwarded, not only presses; FileBrowser filters for Pressed
             // itself.
             OnActionButtonClickedEvent(new TwoParamEventArgs<string, ButtonState>(((MenuButton)sender).MenuKeyName,e.Arg2));
         }
    }
}
