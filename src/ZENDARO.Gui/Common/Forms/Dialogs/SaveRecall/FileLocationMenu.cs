/*
 * Provides a navigation menu of four action buttons that scroll the file explorer of the
 * save/recall window. InitializeMenus creates and adds the buttons, UpdateLanguages fills their
 * captions from the resource manager, and the state-change handler turns a released button into an
 * ExplorerScrolling command for the owning window. The window is reached by casting MenuCtrl to
 * SaveRecallFileMenuController, so the menu works only when that controller owns it, as it sets
 * when creating the menu.
 */
using System;

using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;


namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public class FileLocationMenu : CollapsibleMenu
    {
        /// <summary>
        /// The buttons are kept as fields so the handler can tell which one raised the event by
        /// comparing the sender's reference.
        /// </summary>
        private MenuButton _menuTop, _menuBottom;
        private MenuButton _menuPageUp, _menuPageDown;


        public FileLocationMenu()
        {
            KeyName = "FileNavigationMenu";              
        }
        


        protected override void InitializeMenus()
        {
            _menuTop = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx };
            _menuBottom = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx };
            _menuPageUp = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx };
            _menuPageDown = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx };
            
            AddControl(_menuTop);
            AddControl(_menuBottom);
            AddControl(_menuPageUp);
            AddControl(_menuPageDown);
        }

        protected override void UpdateLanguages()
        {          
            base.UpdateLanguages();   
            Header = ResourceManager.Instance.GetString("Navigation");    
             
            // These lines read the buttons created in InitializeMenus, so that method must have
            // run first or these assignments hit null fields.
            _menuTop.Header =  ResourceManager.Instance.GetString("Top");
            _menuBottom.Header =  ResourceManager.Instance.GetString("Bottom");
            _menuPageUp.Header =  ResourceManager.Instance.GetString("PageUp");
            _menuPageDown.Header = ResourceManager.Instance.GetString("PageDown");         
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // Base handling runs first. Only the Released state triggers a scroll, so a press
            // alone does nothing, and a sender that matches none of the four buttons is ignored.
            if ((ButtonState.Released == e.Arg2) 
                 && (null != sender))
            {
                if (sender == _menuTop)
                {
                    ((SaveRecallFileMenuController)MenuCtrl).AppCtrl.HandleExplorerScrolling(ExplorerScrolling.Top);
                }
                else if (sender == _menuBottom)
                {
                    ((SaveRecallFileMenuController)MenuCtrl).AppCtrl.HandleExplorerScrolling(ExplorerScrolling.Bottom);
                }
                else if (sender == _menuPageUp)
                {
                    ((SaveRecallFileMenuController)MenuCtrl).AppCtrl.HandleExplorerScrolling(ExplorerScrolling.PageUp);
                }
                else if (sender == _menuPageDown)
                {
                    ((SaveRecallFileMenuController)MenuCtrl).AppCtrl.HandleExplorerScrolling(ExplorerScrolling.PageDown);
                }
            }
        }
    }
}
