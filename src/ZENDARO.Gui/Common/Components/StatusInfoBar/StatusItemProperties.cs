/*
 * Holds the display settings for one text row of a StatusItem. The constructor defaults to a "--"
 * placeholder, visible, white text in the factory's Regular9 font, no frame (red when enabled) and
 * no best-fit processing. KeyId is the value StatusItem.IndexOf(string) matches against.
 */
using System;
using System.Drawing;
using EvreRex.Common;

namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    public class StatusItemProperties
    {
        public StatusItemProperties(String keyId)
        {
            KeyId = keyId;
            Content = "--";
            IsVisible = true;

            FontType =
                           FontFactoryController.Instance.GetFont(
                               FontCulturedEnum.Regular9);
            ColorType = Color.White;
            HasBorder = false;
            BorderColor = Color.Red;
            CheckBestFit = false;
        }

        public Color BorderColor { get; set; }

        public bool HasBorder { get; set; }

        public bool IsVisible { get; set; }

        public string Content { get; set; }

        public Font FontType { get; set; }

        public Color ColorType { get; set; }

        public String KeyId { get; set; }

        public bool CheckBestFit { get; set; }

    }
}
