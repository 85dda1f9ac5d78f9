/*
 * Keeps one static shortcut-icon configuration for the whole application, stored as XML in the
 * custom directory. GetShortcutIconInfo builds it lazily: an existing file is deserialized and
 * upgraded if its major version is below 2. A file that fails to load or upgrade is copied to the
 * debug directory, deleted, and replaced in memory by defaults. A missing file is replaced by
 * defaults, which are also written out. ReloadShortcut resets to defaults, writes them to the
 * given path and raises ShortcutReloaded. The static InitializeInfo and Serialize work on
 * _shortcutIconInfo, so it must already exist before either is called.
 */
#region Using Directives

using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using static ZENDARO.Gui.Common.Menus.Enumerations;

#endregion

namespace ZENDARO.Gui.MenuShortcutFactory
{
    public class ShortcutIconInfoFactory
    {

        #region Private Members
        /// <summary>
        /// Shared by every static member; Build and Deserialize replace it.
        /// </summary>
        private static ShortcutIconInfo _shortcutIconInfo = null;
        #endregion

        #region Public Events
        /// <summary>
        /// Raised by ReloadShortcut after the defaults have been written.
        /// </summary>
        public static event EventHandler ShortcutReloaded;
        #endregion

        #region Internal Functions
        internal ShortcutIconInfoFactory() { }

        /// <summary>
        /// Assigns a fresh instance with empty lists before anything else, so InitializeInfo always
        /// has lists to clear; a successful Deserialize then replaces that instance.
        /// </summary>
        internal ShortcutIconInfo Build()
        {
            _shortcutIconInfo = new ShortcutIconInfo();

            _shortcutIconInfo.ShortcutIconSideList = new List<List<ShortcutIcon>>();
            _shortcutIconInfo.ShortcutIconMainList = new List<List<ShortcutIcon>>();

            string strTargetFile = Constants.CustomDirectory + Constants.CustomFileNames[FileNameEnum.ShortcutInfo];

            if (File.Exists(strTargetFile))
            {
                try
                {
                    Deserialize(strTargetFile);
                    // A version string that is missing or not numeric also throws here and is
                    // handled as a corrupted file.
                    HandleFileVersionBelow2();
                }
                catch (Exception)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.ShortcutIcon,
                                                      MessageEnum.CorruptedFile);
                    // The bad file is kept in the debug directory, overwriting any earlier copy,
                    // before it is deleted; the defaults are rebuilt in memory only and not
                    // written back here.
                    File.Copy(strTargetFile,
                              Constants.DebugDirectory + Constants.CustomFileNames[FileNameEnum.ShortcutInfo],
                              true);

                    File.Delete(strTargetFile);
                    InitializeInfo();
                }
            }
            else
            {
                InitializeInfo();
                Serialize(strTargetFile);
            }
            return _shortcutIconInfo;
        }
        #endregion

/// <summary>
        /// Update the Application Mode shortcut if need
        /// </summary>
        private void HandleFileVersionBelow2()
        {
            // The major version is the text before the first dot: "1.50" gives 1 and triggers the
            // upgrade, while "2.00" gives 2 and leaves the icons unchanged.
            string mayorVersion = _shortcutIconInfo.Version.Split('.')[0];

            // file version below 2
            if (int.Parse(mayorVersion) < 2)
            {
                foreach (ShortcutIcon shortcutIcon in _shortcutIconInfo.ShortcutIconMainList.SelectMany(shortcutList => shortcutList))
                {
                    this.UpdateApplicationModePerSkinType(shortcutIcon);
                }

                foreach (ShortcutIcon shortcutIcon in _shortcutIconInfo.ShortcutIconSideList.SelectMany(shortcutList => shortcutList))
                {
                    this.UpdateApplicationModePerSkinType(shortcutIcon);
                }
            }
        }

        /// <summary>
        /// Only MenuVna icons are remapped, to the classic or advanced mode that matches their
        /// skin; every other icon is left as it is.
        /// </summary>
        private void UpdateApplicationModePerSkinType(ShortcutIcon shortcutIcon)
        {
            if (shortcutIcon.SkinType == SkinType.Classic && shortcutIcon.ApplicationMode == ApplicationMenus.MenuVna)
            {
                shortcutIcon.ApplicationMode = ApplicationMenus.MenuCAClassic;
            }

            else if (shortcutIcon.SkinType == SkinType.Advance && shortcutIcon.ApplicationMode == ApplicationMenus.MenuVna)
            {
                shortcutIcon.ApplicationMode = ApplicationMenus.MenuCAAdvance;
            }
        }

        public static void ReloadShortcut(object sender, string filename)
        {
            // Resets the current instance to defaults before writing, so the file at filename
            // always receives the default layout.
            InitializeInfo();
            Serialize(filename);

            if (ShortcutReloaded != null) ShortcutReloaded(sender, new EventArgs());
        }

        #region
        public static ShortcutIconInfo GetShortcutIconInfo()
        {
            // Builds on first use; later calls return the same instance until Build or Deserialize
            // replaces it.
            return _shortcutIconInfo ??
                   (_shortcutIconInfo = new ShortcutIconInfoFactory().Build());
        }

        public static void Serialize(string filePath)
        {
            XmlSerializer x = new XmlSerializer(typeof(ShortcutIconInfo));

            // Passing false to StreamWriter overwrites any existing file instead of appending.
            using (StreamWriter sw = new StreamWriter(filePath, false))
            {
                x.Serialize(sw, _shortcutIconInfo);
            }
        }

        public static void Deserialize(string filePath)
        {
            XmlSerializer x = new XmlSerializer(typeof(ShortcutIconInfo));
            // DTD processing is refused, so a file that contains one fails to load and goes to
            // Build's corrupted-file path.
            XmlReaderSettings settings = new XmlReaderSettings { ProhibitDtd = true };

            using (FileStream fs = new FileStream(filePath, FileMode.Open))
            using (XmlReader reader = XmlReader.Create(fs, settings))
            {
                _shortcutIconInfo = (ShortcutIconInfo)x.Deserialize(reader);
            }
        }

        /// <summary>
        /// Produces one side page of 6 placeholder icons in MenuCAAdvance and three main pages of
        /// 18 MenuDefault placeholders each, 60 icons in total. The version is set to "2.00", so a
        /// file saved from these defaults is never upgraded on a later load.
        /// </summary>
        public static void InitializeInfo()
        {
            int i = 0;
            int j = 0;
            _shortcutIconInfo.ShortcutIconSideList.Clear(); //Side buttons are clear just for initialize situation

            List<ShortcutIcon> sideList = new List<ShortcutIcon>();
            
            for (i = 0; i < 6; i++)
            {
                ShortcutIcon shortcutIcon = new ShortcutIcon(ApplicationMenus.MenuCAAdvance,
                                                             ShortcutEnums.ShortcutType.None, "-- --", "", 0, 0,
                                                             String.Empty, String.Empty, 0);
                sideList.Add(shortcutIcon);
            }

            _shortcutIconInfo.ShortcutIconSideList.Add(sideList);
            _shortcutIconInfo.ShortcutIconMainList.Clear();

            for (j = 0; j < 3; j++)
            {
                List<ShortcutIcon> mainList = new List<ShortcutIcon>();

                for (i = 0; i < 18; i++)
                {
                    ShortcutIcon shortcutIcon = new ShortcutIcon(ApplicationMenus.MenuDefault,
                        ShortcutEnums.ShortcutType.None, "-- --", "",
                                                         0, 0, String.Empty, String.Empty, 0);
                    mainList.Add(shortcutIcon);
                }

                _shortcutIconInfo.ShortcutIconMainList.Add(mainList);
            }

            _shortcutIconInfo.Version = "2.00";
        }
        #endregion
    }
}
