/*
 * Hands out shared System.Drawing fonts, choosing Gulim when the current ResourceManager culture
 * is Korean and Arial otherwise. Callers either ask for a culture-neutral size and weight, which
 * is turned into a concrete family key, or ask for a concrete key directly. Both paths end in one
 * cache, so each key builds its Font only once and later calls get that same instance. The single
 * shared instance also keeps a normal font, a small font and a two-item list of them, and rebuilds
 * these whenever the culture changes to the other font family.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Gui.Common;

namespace ZENDARO.Gui
{
    /// <summary>
    /// Only one object of this class exists, reached through Instance, because the constructor is
    /// private.
    /// </summary>
    internal class FontFactoryController
    {
        /// <summary>
        /// Created on the first read of Instance and kept for the rest of the process.
        /// </summary>
        private static FontFactoryController _instance;
        /// <summary>
        /// Holds exactly NormalFont then SmallFont for the current family. The same list object is
        /// cleared and refilled, never replaced, so a reference taken from FontList stays current.
        /// </summary>
        private readonly List<Font> _fontList;
        /// <summary>
        /// Cache keyed by concrete family, weight and size. Entries are added but never removed or
        /// disposed, so the fonts of both families can stay cached together.
        /// </summary>
        private readonly Dictionary<FontTypeEnum, Font> _fontTable;

        /// <summary>
        /// The lazy ?? assignment builds the controller on first access. Every later read returns
        /// that same object.
        /// </summary>
        public static FontFactoryController Instance
        {
            get
            {
                return _instance ?? (_instance = new FontFactoryController());
            }
        }

        private FontFactoryController()
        {
            // "Courier" matches neither family that CreateFont checks. Its first run therefore
            // always enters a branch and fills NormalFont, SmallFont and the list.
            FontFamilyName = "Courier";
            _fontList = new List<Font>();
            _fontTable = new Dictionary<FontTypeEnum, Font>();
            // Must run after _fontTable is created, because CreateFont reaches the cache through
            // GetFont.
            CreateFont();

            // Culture changes reach this object only through this subscription. Without it,
            // NormalFont and SmallFont would keep the family chosen at construction.
            ResourceManager.Instance.CultureChanged += InstanceOnCultureChanged;
        }

        private void InstanceOnCultureChanged(object sender, EventArgs eventArgs)
        {
            CreateFont();
        }

        /// <summary>
        /// Rebuilds the normal and small fonts only when the family actually switches. A culture
        /// change within the same family, such as between two non-Korean cultures, leaves
        /// everything untouched.
        /// </summary>
        private void CreateFont()
        {
            var culture = ResourceManager.Instance.Culture.Name;
            // Ordinal comparison means only the exact strings "ko-KR" and "ko" select Gulim. Other
            // Korean region tags and other letter casing fall through to Arial.
            if (string.CompareOrdinal(culture, "ko-KR") == 0 || string.CompareOrdinal(culture, "ko") == 0)
            {
                if (!"Gulim".Equals(FontFamilyName))
                {
                    FontFamilyName = "Gulim";
                    // Goes through the cache, so switching back to a family that was used before
                    // reuses the Font objects created then.
                    NormalFont = GetFont(FontTypeEnum.GulimBold10);
                    SmallFont = GetFont(FontTypeEnum.GulimBold8);
                    // Clearing before adding keeps the list at two entries across repeated culture
                    // switches.
                    _fontList.Clear();
                    _fontList.Add(NormalFont);
                    _fontList.Add(SmallFont);
                }
            }
            else
            {
                if (!"Arial".Equals(FontFamilyName))
                {
                    FontFamilyName = "Arial";
                    NormalFont = GetFont(FontTypeEnum.ArialBold10);
                    SmallFont = GetFont(FontTypeEnum.ArialBold8);
                    _fontList.Clear();
                    _fontList.Add(NormalFont);
                    _fontList.Add(SmallFont);
                }
            }
        }

        /// <summary>
        /// Turns a culture-neutral weight and size into the Gulim or Arial key for the current
        /// culture, then loads it through the cached overload. The culture is read on every call,
        /// so the result follows the latest culture even for callers that cached nothing. For
        /// example, under "ko" a Bold12 request becomes GulimBold12, and under "en-US" it becomes
        /// ArialBold12.
        /// </summary>
        public Font GetFont(FontCulturedEnum keyCode)
        {
            var culture = ResourceManager.Instance.Culture.Name;
            // Fallback for any key not matched below. An unlisted key yields Arial Regular 11 even
            // under a Korean culture, because neither switch overwrites this value.
            var typeEnum = FontTypeEnum.ArialRegular11;
            if (string.CompareOrdinal(culture, "ko-KR") == 0 || string.CompareOrdinal(culture, "ko") == 0)
            {
                switch (keyCode)
                {
                    case FontCulturedEnum.Bold8:
                        typeEnum = FontTypeEnum.GulimBold8;
                        break;
                    case FontCulturedEnum.Regular8:
                        typeEnum = FontTypeEnum.GulimRegular8;
                        break;
                    case FontCulturedEnum.Bold9:
                        typeEnum = FontTypeEnum.GulimBold9;
                        break;
                    case FontCulturedEnum.Regular9:
                        typeEnum = FontTypeEnum.GulimRegular9;
                        break;
                    case FontCulturedEnum.Bold10:
                        typeEnum = FontTypeEnum.GulimBold10;
                        break;
                    case FontCulturedEnum.Regular10:
                        typeEnum = FontTypeEnum.GulimRegular10;
                        break;
                    case FontCulturedEnum.Bold11:
                        typeEnum = FontTypeEnum.GulimBold11;
                        break;
                    case FontCulturedEnum.Regular11:
                        typeEnum = FontTypeEnum.GulimRegular11;
                        break;
                    case FontCulturedEnum.Bold12:
                        typeEnum = FontTypeEnum.GulimBold12;
                        break;
                    case FontCulturedEnum.Regular12:
                        typeEnum = FontTypeEnum.GulimRegular12;
                        break;
                    case FontCulturedEnum.Bold14:
                        typeEnum = FontTypeEnum.GulimBold14;
                        break;
                    case FontCulturedEnum.Regular14:
                        typeEnum = FontTypeEnum.GulimRegular14;
                        break;
                }
            }
            else
            {
                switch (keyCode)
                {
                    case FontCulturedEnum.Bold8:
                        typeEnum = FontTypeEnum.ArialBold8;
                        break;
                    case FontCulturedEnum.Regular8:
                        typeEnum = FontTypeEnum.ArialRegular8;
                        break;
                    case FontCulturedEnum.Bold9:
                        typeEnum = FontTypeEnum.ArialBold9;
                        break;
                    case FontCulturedEnum.Regular9:
                        typeEnum = FontTypeEnum.ArialRegular9;
                        break;
                    case FontCulturedEnum.Bold10:
                        typeEnum = FontTypeEnum.ArialBold10;
                        break;
                    case FontCulturedEnum.Regular10:
                        typeEnum = FontTypeEnum.ArialRegular10;
                        break;
                    case FontCulturedEnum.Bold11:
                        typeEnum = FontTypeEnum.ArialBold11;
                        break;
                    case FontCulturedEnum.Regular11:
                        typeEnum = FontTypeEnum.ArialRegular11;
                        break;
                    case FontCulturedEnum.Bold12:
                        typeEnum = FontTypeEnum.ArialBold12;
                        break;
                    case FontCulturedEnum.Regular12:
                        typeEnum = FontTypeEnum.ArialRegular12;
                        break;
                    case FontCulturedEnum.Bold14:
                        typeEnum = FontTypeEnum.ArialBold14;
                        break;
                    case FontCulturedEnum.Regular14:
                        typeEnum = FontTypeEnum.ArialRegular14;
                        break;
                }
            }
            // Delegates so that both overloads share the same cache and the same Font instances.
            return GetFont(typeEnum);
        }

        /// <summary>
        /// Returns the cached font for the key, or builds and caches it on the first request. For
        /// GulimBold12 the first call creates Gulim 12pt Bold and stores it. A second call finds
        /// the key and returns that same object, so callers share fonts and should not dispose
        /// them.
        /// </summary>
        public Font GetFont(FontTypeEnum keyCode)
        {
            Font font = null;
            // The ContainsKey check guarantees that the Add below never sees a duplicate key.
            if (_fontTable.ContainsKey(keyCode))
            {
                font = _fontTable[keyCode];
            }
            else
            {
                switch (keyCode)
                {
                    case FontTypeEnum.ArialRegular8:
                        font = new Font("Arial", 8, FontStyle.Regular);
                        break;
                    case FontTypeEnum.ArialBold8:
                        font = new Font("Arial", 8, FontStyle.Bold);
                        break;

                    case FontTypeEnum.ArialRegular9:
                        font = new Font("Arial", 9, FontStyle.Regular);
                        break;
                    case FontTypeEnum.ArialBold9:
                        font = new Font("Arial", 9, FontStyle.Bold);
                        break;

                    case FontTypeEnum.ArialRegular10:
                        font = new Font("Arial", 10, FontStyle.Regular);
                        break;
                    case FontTypeEnum.ArialBold10:
                        font = new Font("Arial", 10, FontStyle.Bold);
                        break;

                    case FontTypeEnum.ArialRegular11:
                        font = new Font("Arial", 11, FontStyle.Regular);
                        break;
                    case FontTypeEnum.ArialBold11:
                        font = new Font("Arial", 11, FontStyle.Bold);
                        break;

                    case FontTypeEnum.ArialRegular12:
                        font = new Font("Arial", 12, FontStyle.Regular);
                        break;
                    case FontTypeEnum.ArialBold12:
                        font = new Font("Arial", 12, FontStyle.Bold);
                        break;
                    case FontTypeEnum.ArialRegular14:
                        font = new Font("Arial", 14, FontStyle.Regular);
                        break;
                    case FontTypeEnum.ArialBold14:
                        font = new Font("Arial", 14, FontStyle.Bold);
                        break;

                    case FontTypeEnum.GulimRegular8:
                        font = new Font("Gulim", 8, FontStyle.Regular);
                        break;
                    case FontTypeEnum.GulimBold8:
                        font = new Font("Gulim", 8, FontStyle.Bold);
                        break;

                    case FontTypeEnum.GulimRegular9:
                        font = new Font("Gulim", 9, FontStyle.Regular);
                        break;
                    case FontTypeEnum.GulimBold9:
                        font = new Font("Gulim", 9, FontStyle.Bold);
                        break;

                    case FontTypeEnum.GulimRegular10:
                        font = new Font("Gulim", 10, FontStyle.Regular);
                        break;
                    case FontTypeEnum.GulimBold10:
                        font = new Font("Gulim", 10, FontStyle.Bold);
                        break;

                    case FontTypeEnum.GulimRegular11:
                        font = new Font("Gulim", 11, FontStyle.Regular);
                        break;
                    case FontTypeEnum.GulimBold11:
                        font = new Font("Gulim", 11, FontStyle.Bold);
                        break;

                    case FontTypeEnum.GulimRegular12:
                        font = new Font("Gulim", 12, FontStyle.Regular);
                        break;
                    case FontTypeEnum.GulimBold12:
                        font = new Font("Gulim", 12, FontStyle.Bold);
                        break;
                    case FontTypeEnum.GulimRegular14:
                        font = new Font("Gulim", 14, FontStyle.Regular);
                        break;
                    case FontTypeEnum.GulimBold14:
                        font = new Font("Gulim", 14, FontStyle.Bold);
                        break;
                }
                // The result is stored even when no case matched. In that case null is cached, and
                // null is what this key returns from then on.
                _fontTable.Add(keyCode, font);
            }
            return font;
        }

        /// <summary>
        /// Set only by CreateFont. It holds the bold 10pt font of the current family and is also
        /// the first entry of FontList.
        /// </summary>
        public Font NormalFont { get; private set; }
        /// <summary>
        /// The bold 8pt font of the current family, and the second entry of FontList.
        /// </summary>
        public Font SmallFont { get; private set; }
        /// <summary>
        /// Records which family CreateFont last applied. Comparing against it is how CreateFont
        /// decides whether a rebuild is needed.
        /// </summary>
        public string FontFamilyName { get; private set; }

        /// <summary>
        /// Exposes the live internal list rather than a copy. Changes callers make to it affect
        /// what every other user of the controller sees.
        /// </summary>
        public List<Font> FontList
        {
            get
            {
                return _fontList;
            }
        }
    }
}
