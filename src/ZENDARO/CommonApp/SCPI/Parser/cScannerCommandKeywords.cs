using System.Collections.Generic;
using ACCFSCPI = ZENDARO.CommonApp.SCPI;
namespace ZENDARO.CommonApp.SCPI.Parser
{
  /// <summary>
  /// Splits a syntax description such as "SOUNd[:PROTection]:CLEar" into keywords. Upper-case
  /// letters form the short form and all letters the long form.
  /// </summary>
  public class cScannerCommandKeywords
  {
    public struct CommandKeywordStruct
    {
      public string ShortForm;
      public string LongForm;
      public bool HasNumericSuffix;
      public bool Optional;
      public CommandKeywordStruct(string shortForm, string longForm, bool hasNumerSuffix, bool optional)
      {
        ShortForm = shortForm;
        LongForm = longForm;
        HasNumericSuffix = hasNumerSuffix;
        Optional = optional;
      }
    }

    // <param name="CommandString">Format as: SOUNd[:PROTection]:CLEar.</param>
    public List<CommandKeywordStruct> GetCommandKeywords(string inputStr)
    {
      List<CommandKeywordStruct> KeywordsList = new List<CommandKeywordStruct>();
      char c;
      int Count = 0;
      string ShortKey = "";
      string LongKey = "";
      bool StartBracketFound = false;
      bool Optional = false;
      bool HasNumericSuffix = false;

      for (int i = 0; i < inputStr.Length; i++)
      {
        // Extract keyword segments from the command syntax description
        //   that are delineated by ':' notation.  SOUNd[:PROTection]:CLEar

        c = inputStr[i];
        // Only one open bracket is tracked. Nested brackets are not told apart.
        if (c == '[')
        {
          StartBracketFound = true;
          continue;
        }
        // ':', ']' and '#' each close the current keyword. '#' marks it as taking a numeric
        // suffix, e.g. "TRIGger#".
        if (c == ':' || c == ']' || c == '#')
        {
          if (c == ']')
          {
            bool result = CheckForOptionalBracketPair(StartBracketFound, true);
            if (result == false)
            {
              // A ']' without a matching '[' rejects the whole description with an empty list.
              return new List<CommandKeywordStruct>();
            }
            // Optional is applied to the keyword that this ']' closes. "[:PROT]" marks PROT, not
            // the keyword before it.
            Optional = true;
            StartBracketFound = false;
          }
          if(c=='#')
          {
            HasNumericSuffix = true;
            if (StartBracketFound && i + 1 < inputStr.Length && inputStr[i + 1] == ']')
            {
              Optional = true;
            }
          }
          this.HandleKeyword(ref ShortKey, ref LongKey, ref HasNumericSuffix ,ref Optional, ref Count, ref KeywordsList);

          continue;
        }
        if ((c >= 'A') && (c <= 'Z'))  // Uppercase characters
        {
          ShortKey += c;     // Get uppercase characters placed into program mnemonic string only.
          LongKey += c;     // String we'll compare to our list of singleton database commands.
          continue;
        }
        if ((c >= 'a') && (c <= 'z'))  // Lowercase characters
        {
          // Set the command names to be uppercase
          c = char.ToUpper(c);

          LongKey += c;     // String we'll compare to our list of singleton database commands.
          continue;
        }
        if (c == '*') // Common Commands
        {
          if (i != 0)
          {
            // '*' is allowed only as the first character, for common commands like "*RST". It is
            // not stored.
            return new List<CommandKeywordStruct>();
          }
          continue;

        }
        // Example of "1" not being a part of a program mnemonic preceding a tree level trigger subsystem command.
        return new List<CommandKeywordStruct>();  // Reject the entire short key string for reporting.
      }
      // Flushes the last keyword, which has no trailing delimiter.
      this.HandleKeyword(ref ShortKey, ref LongKey, ref HasNumericSuffix, ref Optional, ref Count, ref KeywordsList);
      return KeywordsList;
    }

    private void HandleKeyword(ref string shortKey, ref string longKey, ref bool hasNumericSuffix, ref bool optional, ref int count, ref List<CommandKeywordStruct> keywordsList)
    {

      if ((shortKey.Length > 0) || (longKey.Length > 0))
      {
        // If the keyword has no lower-case part, the long form is left empty, e.g. "RST" gives
        // short "RST" and long "".
        if (longKey.Equals(shortKey))
        {
          longKey = "";
        }
        CommandKeywordStruct cks = new CommandKeywordStruct(shortKey, longKey , hasNumericSuffix, optional);
        keywordsList.Add(cks);

        ++count;
        shortKey = ""; // clear the string that holds the short form of the command
        longKey = ""; // clear the string that holds the long form of the command
        hasNumericSuffix = false;
      }
      // Optional is cleared even when no keyword was emitted, so a bracket never carries over to a
      // later keyword.
      if(optional)
      {
        optional = false;
      }

    }

    private bool CheckForOptionalBracketPair(bool startBracketFound, bool endBracketFound)
    {
      if (startBracketFound != endBracketFound)
      {
        // Keyword has only ']' or '['
        //   and syntax description has errors
        return false;
      }

      return true;
    }
  }
}
