/*
 * Reads and writes the on-screen keyboard configuration as XML. The file holds a Settings block,
 * with the default keyboard type and the separator options, and one KeyboardKeys block per
 * keyboard type that lists its key captions. LoadKeyboardSettings walks the document with a
 * forward-only XmlReader. It hands the reader, positioned on each start element, to ParseSettings
 * or ParseKeyboardKeys, and each of these consumes input up to that element's end tag. The results
 * stay in private fields that the properties and GetKeys read. SaveKeyboardSettings writes the
 * same fields back in the element and attribute layout the parsers read, but only
 * LoadKeyboardSettings creates the key dictionary, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    public class KeyboardSettings
    {
        /// <summary>
        /// Written as the Version element on save; the loader never reads it back.
        /// </summary>
        private const string VersionStr = "1.0";
        private KeyBoardTypeEnum _defaultKeyboard;
        private bool _separatorOff;
        private int _separatorId;
        private string _tempStr;
        /// <summary>
        /// Two slots, created in the constructor. ParseSettings fills slots by their Item id and
        /// ignores ids at or beyond the array length, and SaveKeyboardSettings writes one Item per
        /// slot.
        /// </summary>
        private string[] _separatorNames;
        /// <summary>
        /// One KeyboardKeys per keyboard type, keyed by that type; only LoadKeyboardSettings
        /// creates and clears it.
        /// </summary>
        private Dictionary<KeyBoardTypeEnum, KeyboardKeys> _listKeyboard;

        public KeyboardSettings()
        {
            _separatorNames = new string[2];
        }

        #region Properties

        public Boolean IsSeparatorOff
        {
            get { return _separatorOff; }
        }

        public string[] SeparatorNames
        {
            get { return _separatorNames; }
            set { _separatorNames = value; }
        }

        public int SeparatorId
        {
            get { return _separatorId; }
        }
        public KeyBoardTypeEnum DefaultKeyboard
        {
            get { return _defaultKeyboard; }
        }
        #endregion

        /// <summary>
        /// Throws KeyNotFoundException when the loaded file had no KeyboardKeys block for this
        /// type; call LoadKeyboardSettings first, because it is the only place the dictionary is
        /// created.
        /// </summary>
        public KeyboardKeys GetKeys(KeyBoardTypeEnum type)
        {
            return _listKeyboard[type];
        }
        /// <summary>
        /// Maps a type attribute or Type text to the enum. Any unmatched value, including null or a
        /// different letter case, falls to AlphaLower, so a misspelt name gives the lowercase
        /// keyboard without an error.
        /// </summary>
        private KeyBoardTypeEnum ConvertToKeyboardTypeEnum(string value)
        {
            switch (value)
            {
                case "AlphaUpper":
                    return KeyBoardTypeEnum.AlphaUpper;
                case "Numeric":
                    return KeyBoardTypeEnum.Numeric;
                case "QuickMatrix1":
                    return KeyBoardTypeEnum.QuickMatrix1;
                case "QuickMatrix2":
                    return KeyBoardTypeEnum.QuickMatrix2;
                default:
                    return KeyBoardTypeEnum.AlphaLower;
            }
        }
        /// <summary>
        /// Inverse of ConvertToKeyboardTypeEnum, so names written on save parse back to the same
        /// value; AlphaLower and any enum value without a case are both written as AlphaLower.
        /// </summary>
        private string ConvertKeyboardTypeEnumToString(KeyBoardTypeEnum type)
        {
            string typeName = "AlphaLower";
            switch (type)
            {
                case KeyBoardTypeEnum.AlphaUpper:
                    typeName = "AlphaUpper";
                    break;
                case KeyBoardTypeEnum.Numeric:
                    typeName = "Numeric";
                    break;
                case KeyBoardTypeEnum.QuickMatrix1:
                    typeName = "QuickMatrix1";
                    break;
                case KeyBoardTypeEnum.QuickMatrix2:
                    typeName = "QuickMatrix2";
                    break;
            }
            return typeName;
        }
        /// <summary>
        /// Called with the reader on the Settings start element, and leaves it on the matching end
        /// element, which the caller's next Read steps past. Each pass reads one node and checks
        /// whether it is a Type or Separator child, consuming that child's end tag, so the outer
        /// loop stops only at the end of Settings.
        /// </summary>
        private void ParseSettings(XmlReader r)
        {
            while (r.NodeType != XmlNodeType.EndElement)
            {
                r.Read();
                if (r.Name == "Type")
                {
                    // Steps into Type and takes its text; a Type with no text keeps the earlier
                    // default.
                    r.Read();
                    while (r.NodeType != XmlNodeType.EndElement)
                    {
                        if (r.NodeType == XmlNodeType.Text)
                        {
                            _defaultKeyboard = ConvertToKeyboardTypeEnum(r.Value);
                        }
                        r.Read();
                    }
                    r.Read();
                }
                if (r.Name == "Separator")
                {
                    _separatorOff = true;
                    // Attributes are read by position, not by name: the first is the on/off state
                    // and the second the id, the order SaveKeyboardSettings writes them in.
                    // Anything other than exactly "on" turns the separator off, and anything other
                    // than "1" gives id 0. A Separator with fewer than two attributes makes
                    // GetAttribute(index) throw.
                    _tempStr = r.GetAttribute(0);
                    if (_tempStr != null && _tempStr.Equals("on"))
                    {
                        _separatorOff = false;
                    }
                    _separatorId = 0;
                    _tempStr = r.GetAttribute(1);
                    if (_tempStr != null && _tempStr.Equals("1"))
                    {
                        _separatorId = 1;
                    }
                    r.Read();
                    while (r.NodeType != XmlNodeType.EndElement)
                    {
                        if (r.Name == "Item")
                        {
                            // The Item's first attribute is its slot index, so id="1" stores the
                            // text in SeparatorNames[1]; a non-numeric id makes Convert.ToInt32
                            // throw FormatException.
                            _tempStr = r.GetAttribute(0);
                            if (_tempStr != null)
                            {
                                int i = Convert.ToInt32(_tempStr);
                                // Reads the Item's text node and stops on the Item end tag, which
                                // the Read after the if block then passes.
                                while (r.NodeType != XmlNodeType.EndElement)
                                {
                                    r.Read();
                                    if (r.NodeType == XmlNodeType.Text)
                                    {
                                        _tempStr = r.Value;
                                        if (i < _separatorNames.Length)
                                        {
                                            _separatorNames[i] = _tempStr;
                                        }
                                    }
                                    r.Read();
                                }
                            }
                        }
                        r.Read();
                    }
                    // Steps past the Separator end tag, so the outer loop sees the next sibling or
                    // the Settings end tag.
                    r.Read();
                }
            }
        }

        /// <summary>
        /// Called with the reader on a KeyboardKeys start element, whose first attribute is the
        /// type. Keys are appended in document order, and a second block of the same type makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private void ParseKeyboardKeys(XmlReader r)
        {
            KeyBoardTypeEnum kb = ConvertToKeyboardTypeEnum(r.GetAttribute(0));
            var keys = new KeyboardKeys(kb);
            // A self-closing block has no end tag for the loop to reach, so it is stored at once
            // with no keys.
            if (r.IsEmptyElement)
            {
                _listKeyboard.Add(kb, keys);
                return;
            }
            r.Read();
            while (r.NodeType != XmlNodeType.EndElement)
            {
                if (r.Name == "Key")
                {
                    // A self-closing Key stands for a blank key. Its first attribute is a count of
                    // spaces, so space="3" adds three spaces, while a missing attribute or zero
                    // adds an empty string. Convert.ToInt16 throws on counts outside the short
                    // range.
                    if (r.IsEmptyElement)
                    {
                        string space = r.GetAttribute(0);
                        int count = 0;
                        if (space != null)
                        {
                            count = Convert.ToInt16(space);
                        }
                        if (count > 0)
                        {
                            var tempStrBuilder = new StringBuilder();
                            for (int i = 0; i < count; i++)
                            {
                                tempStrBuilder.Append(" ");
                            }
                            keys.AddKey(tempStrBuilder.ToString());
                        }
                        else
                        {
                            keys.AddKey("");
                        }
                    }
                    else
                    {
                        // Moves onto the text node and adds it, then moves to the Key end tag; the
                        // Read at the bottom of the loop steps past that tag.
                        r.Read();
                        if (r.NodeType == XmlNodeType.Text)
                        {
                            keys.AddKey(r.Value);
                        }
                        r.Read();
                    }
                }
                r.Read();
            }
            _listKeyboard.Add(kb, keys);
        }
        /// <summary>
        /// Replaces the dictionary's contents, but keeps the default type, separator state, id and
        /// names from any earlier load when the new file leaves them out. A null path throws
        /// ArgumentNullException; file and XML errors from XmlReader propagate.
        /// </summary>
        public void LoadKeyboardSettings(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (_listKeyboard == null)
            {
                _listKeyboard = new Dictionary<KeyBoardTypeEnum, KeyboardKeys>();
            }
            _listKeyboard.Clear();

            var settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            // With a ValidationEventHandler attached, validation problems go to the empty handler
            // below instead of being thrown, so validation never stops a load.
            settings.ValidationType = ValidationType.Auto;
            settings.ValidationEventHandler += settings_ValidationEventHandler;
            using (XmlReader r = XmlReader.Create(path, settings))
            {
                // Only Settings and KeyboardKeys elements are handed to the parsers; the Keyboard
                // root, Version and any other elements are passed over as the reader moves on.
                while (r.Read())
                {
                    if (r.NodeType == XmlNodeType.Element)
                    {
                        if (r.LocalName == "Settings")
                        {
                            ParseSettings(r);
                        }
                        else if (r.LocalName == "KeyboardKeys")
                        {
                            ParseKeyboardKeys(r);
                        }
                    }
                }
            }

        }

        void settings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
        }

        /// <summary>
        /// Writes a Keyboard root with Version, one Settings block and one KeyboardKeys block per
        /// dictionary entry, in the shape LoadKeyboardSettings reads.
        /// </summary>
        public void SaveKeyboardSettings(string path)
        {
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Keyboard");
                writer.WriteElementString("Version", VersionStr);

                // Saving the settings
                writer.WriteStartElement("Settings");
                writer.WriteElementString("Type", ConvertKeyboardTypeEnumToString(_defaultKeyboard));
                writer.WriteStartElement("Separator");
                // state has to be written before id, because the loader reads these two attributes
                // by position.
                writer.WriteAttributeString("state", _separatorOff ? "off" : "on");
                writer.WriteAttributeString("id", _separatorId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                for (int i = 0; i < _separatorNames.Length; i++)
                {
                    writer.WriteStartElement("Item");
                    writer.WriteAttributeString("id", i.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteString(_separatorNames[i]);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();

                foreach (KeyValuePair<KeyBoardTypeEnum, KeyboardKeys> pair in _listKeyboard)
                {
                    string kb = ConvertKeyboardTypeEnumToString(pair.Key);
                    writer.WriteStartElement("KeyboardKeys");
                    writer.WriteAttributeString("type", kb);

                    foreach (string key in pair.Value.KeyList)
                    {
                        // A whitespace-only key is written as a self-closing Key with a space
                        // count of key.Length, so three spaces become space="3", and an empty key
                        // gets no attribute; ParseKeyboardKeys turns both forms back into blank
                        // keys.
                        if (key.Trim().Length == 0)
                        {
                            writer.WriteStartElement("Key");
                            if (key.Length > 0)
                            {
                                writer.WriteAttributeString("space", key.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            writer.WriteEndElement();
                        }
                        else
                        {
                            writer.WriteElementString("Key", key);
                        }
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }

        }
    }
}
