using System;
using System.Text;

namespace ZENDARO.CommonApp.SCPI.Parser
{
  /*#############################################################################
  '%Description
  ' cScanner488pt2 reorganizes incoming BYTES from the command line in the
  '  interactive control window so that individual tokens are identified and
  '  the input is copied into the token string builder mTokenSb.  The syntax states and
  '  data types defined in IEEE 488.2 are performed.
  '
  '%Details
  ' Most BAD character combinations processed by cScanner488pt2 are handled
  ' without error. IEEE488.2 directs attention to the HALT state to stop
  ' processing; in this case, all partial state contexts are released and
  ' processing proceeds at the next message unit so no syntax error is generated.
  ' Syntax errors that detected after a token has been built and recognized at the
  ' END scanning state so that mTokenSb can be used as input to the syntax
  ' error generator.

  === Device Listener Functional Elements
  Input Queue
    Scanner:      Parses the Data Bytes and Program Messages to recognize and split
                  the Program Message into discrete Program Message Units.  The
                  Device Listener shall follow a 'longest byte sequence' parsing rule.
                  For example, if "MACrosTroll 1" is received, this complete character
                  sequence is recognized as a Program Mnemonic instead of being
                  interpreted as "MAC" followed by "rosTroll".
      */

  public class cScanner488pt2
  {
    /// <summary>
    /// Starts in TokenStart with both builders sized for 42 characters; they grow if a token is
    /// longer.
    /// </summary>
    public cScanner488pt2()
    {
      State = eState.TokenStart;
      mTokenSb = new StringBuilder(TokenStringCapacity);
      SuffixSb = new StringBuilder(TokenStringCapacity);
    }

    /*
    * Scanner functions
    */

    public enum eToken
    {
      None = 0,
      EndOfInput,
      SyntaxError,
      ProgramMnemonic,              // Token in BasicInstrC::mProgramHeaderUnits.ProgramHeaderPath uses these tokens
      ProgramMnemonicSeparator,     // Token in BasicInstrC::mProgramHeaderUnits.ProgramHeaderPath uses these tokens
      Whitespace,                   // Token in BasicInstrC::mProgramHeaderUnits.ProgramHeaderPath uses these tokens
      ProgramMessageSeparator,
      ProgramMessageTerminator,
      Query,
      CommonCommand,
      DecimalNumericProgramData,     // Numeric Program Data is found in the union 
      DecimalNumericSuffix,                        // numeric program data.
      NonDecimalNumericProgramData,  // In Extended Message set - no equipment uses it
      StringProgramData,             // Addressed as Character Program Data Element
      ArbitraryBlockProgramData,     // Addressed as Arbitrary Block Program Data Element
      ExpressionProgramData,         // Addressed as Channel List Program Data Element
      ProgramDataSeparator,          // Parameter data separator.
      NumericSuffix                 // E.g., TRIGger<nr2>
    }

    /// <summary>
    /// Assigning input rewinds the scanner. Reset zeroes InputCount and LastInputIndex, so the
    /// counts are taken after it. An empty array gives LastInputIndex of -1.
    /// </summary>
    public char[] Input
    {
      set
      {
        mInput = value;
        Reset();
        InputCount = mInput.Length;
        LastInputIndex = InputCount - 1;
      }
    }

    public string TokenString
    {
      // Returns the token upper-cased, so mnemonics compare without regard to case. Quoted string
      // contents come back upper-cased too.
      get { return mTokenSb.ToString().ToUpper(); }
    }

    /// <summary>
    /// Valid only after ScanInput returns ArbitraryBlockProgramData. The segment shares the input
    /// array rather than copying it.
    /// </summary>
    public ArraySegment<char> BlockData
    {
      get
      {
        return mBlockData;
      }
    }


    public void Reset()
    {
      InputIndex = 0;
      previousIndex = 0;
      LastInputIndex = 0;
      InputCount = 0;
      ResetState();
    }

    /// <summary>
    /// Clears the partial token context but keeps the input position. This gives the HALT
    /// behaviour, where scanning picks up at the next unit.
    /// </summary>
    public void ResetState()
    {
      State = eState.TokenStart;
      mTokenSb.Length = 0;
      SuffixSb.Length = 0;
      mBlockData = new ArraySegment<char>();

      DecimalPointEntered = false;
      WhitespaceEntered = false;
      SignEntered = false;

      NumDigitElements = 0;
      BlockDataSize = 0;

      _parameterStart = false;
    }

    /// <summary>
    /// Feeds one character at a time to the state machine until a token other than None comes out.
    /// States that end a token leave InputIndex where it is, so the same character is scanned again
    /// from TokenStart.
    /// </summary>
    public eToken ScanInput()
    {
      eToken eTokenValue = new eToken();
      while (eTokenValue == eToken.None)
      {
        // The last character is never passed through itself. Instead a newline is fed, so an
        // unterminated message still closes its pending token and ends with a terminator.
        if (InputIndex == LastInputIndex)
        {
          char PreviousByte = mInput[previousIndex];

          // If the character before the last one was already a newline, the message is done and
          // EndOfInput is reported.
          if (PreviousByte == NEWLINE)
          {
            eTokenValue = eToken.EndOfInput;
            break;
          }
          else
          {
            previousIndex = InputIndex;
            // InputIndex is not advanced here, so the next call reaches this branch again. It ends
            // only once previousIndex points at a newline.
            eTokenValue = StateMachine('\n');
            break;
          }
        }
        else
          if (InputIndex >= InputCount)
          {
            eTokenValue = eToken.EndOfInput;
            break;
          }


        char InputByte = mInput[InputIndex];
        previousIndex = InputIndex;
        eTokenValue = StateMachine(InputByte);
      }

      return eTokenValue;

    }

    /// <summary>
    /// This runs one transition per character. Any state that ends a token without consuming its
    /// character must return to TokenStart, or the character is lost or scanned forever.
    /// </summary>
    private eToken StateMachine(char InputByte)
    {
      eToken eTokenValue = eToken.None;

      switch (State)
      {
        case eState.TokenStart:
          {
            // Each new token starts with an empty text buffer. Separator and error tokens put
            // their one character into it.
            mTokenSb.Length = 0;


            if (IsWhitespace(InputByte))
            {
              InputIndex++;
              State = eState.Whitespace;
              // Whitespace after the header marks the start of parameters. From here on,
              // alphabetic tokens are read as Parameter and allow '/'. Only ResetState clears this
              // flag.
              _parameterStart = true;
            }
            else
              if (InputByte == ':')
              {
                InputIndex++;
                mTokenSb.Append(InputByte);
                eTokenValue = eToken.ProgramMnemonicSeparator;
              }
              else
                if (InputByte == '*')
                {
                  // Command is the only element in the Program Message Unit
                  // Distinction from query begins at "end" state.
                  InputIndex++;
                  State = eState.CommonCommandStart;
                }
                else
                  if (IsAlpha(InputByte))
                  {
                    InputIndex++;
                    mTokenSb.Append(InputByte);

                    if (_parameterStart)
                    {
                      State = eState.Parameter;
                    }
                    else
                    {
                      State = eState.HeaderMnemonic;
                    }

                  }
                  else
                    if (IsDigit(InputByte))
                    {
                      // Append the value to the TokenString declare the header must no be created
                      // and set up to scan first element of a majority of floating-point decimal forms.
                      InputIndex++;
                      mTokenSb.Append(InputByte);

                      DecimalPointEntered = false;
                      SignEntered = false;
                      WhitespaceEntered = false;

                      State = eState.DecimalNumericMantissa;
                    }
                    else
                      if (InputByte == '+' || InputByte == '-' || InputByte == '.')
                      {
                        // Append the value to the TokenString declare the header must no be created
                        // and set up to scan first element of a majority of floating-point decimal forms.
                        InputIndex++;
                        mTokenSb.Append(InputByte);

                        DecimalPointEntered = false;
                        SignEntered = false;
                        WhitespaceEntered = false;

                        // The leading '.' or sign is recorded so that a second '.' or sign later
                        // in the mantissa is a syntax error.
                        if (InputByte == '.')
                        {
                          DecimalPointEntered = true;
                        }

                        if (InputByte == '+' || InputByte == '-')
                        {
                          SignEntered = true;
                        }

                        State = eState.DecimalNumericMantissaStart;
                      }
                      else
                        if (InputByte == NEWLINE)
                        {
                          InputIndex++;
                          eTokenValue = eToken.ProgramMessageTerminator;
                        }
                        else
                          if (InputByte == '?')
                          {
                            InputIndex++;
                            eTokenValue = eToken.Query;
                          }
                          else
                            if (InputByte == ';')
                            {
                              InputIndex++;
                              mTokenSb.Append(InputByte);
                              eTokenValue = eToken.ProgramMessageSeparator;
                            }
                            else
                              if (InputByte == ',')
                              {
                                InputIndex++;
                                mTokenSb.Append(InputByte);
                                eTokenValue = eToken.ProgramDataSeparator;
                              }
                              else
                                if (InputByte == DOUBLE_QUOTE || InputByte == SINGLE_QUOTE)
                                {
                                  // Either quote character opens a string and either one closes
                                  // it, so "ab' ends at the apostrophe. The quotes are not kept in
                                  // the token.
                                  InputIndex++;
                                  State = eState.DoubleQuotedString;
                                }
                                else
                                  if (InputByte == '#')
                                  {
                                    // Arbitrary block defines either a binary or signed "decimal numeric" value; i.e.,
                                    //   ProgramData = 1.23, ArbitraryBlockHeader::START_ELEMENT = #, ArbitraryBlockHeader::eArbitraryBlockType = 1.23.
                                    InputIndex++;
                                    State = eState.ArbitraryBlockDataStart;
                                  }
                                  else
                                  {
                                    // An unrecognised character is consumed and returned as the
                                    // error text, so scanning continues after it.
                                    InputIndex++;
                                    mTokenSb.Append(InputByte);
                                    eTokenValue = eToken.SyntaxError;
                                  }
          }
          break;


        case eState.CommonCommandStart:
          if (IsAlpha(InputByte))
          {
            InputIndex++;
            mTokenSb.Append(InputByte);
            State = eState.CommonCommand;
          }
          else
          {
            InputIndex++;
            mTokenSb.Append(InputByte);
            eTokenValue = eToken.SyntaxError;
            State = eState.TokenStart;
          }
          break;

        case eState.CommonCommand:
          // Digits and underscores are allowed after the first letter, e.g. "*OPC2". A following
          // '?' becomes a separate Query token.
          if (IsAlpha(InputByte) || IsDigit(InputByte) || InputByte == UNDERSCORE)
          {
            InputIndex++;
            mTokenSb.Append(InputByte);
          }
          else
          {
            eTokenValue = eToken.CommonCommand;
            State = eState.TokenStart;
          }
          break;

        case eState.Whitespace:
          if (IsWhitespace(InputByte))
          {
            InputIndex++;
          }
          else
          {
            eTokenValue = eToken.Whitespace;
            State = eState.TokenStart;
          }
          break;

        case eState.HeaderMnemonic:
          if (IsAlpha(InputByte) || InputByte == UNDERSCORE)
          {
            InputIndex++;
            mTokenSb.Append(InputByte);
          }
          else
            if (IsDigit(InputByte))
            {
              // The digit is not consumed. The mnemonic is returned now and the digits follow as a
              // separate NumericSuffix token, e.g. "TRIG2" gives "TRIG" then "2".
              eTokenValue = eToken.ProgramMnemonic;
              SuffixSb.Length = 0;
              State = eState.NumericSuffix;
            }
            else
            {
              eTokenValue = eToken.ProgramMnemonic;
              State = eState.TokenStart;
            }

          break;
        case eState.Parameter:
          // Parameter differ from ProgramMnemonics in that they may contain special characters.
          //   Hard-typed values, such as nr1 = 12, -67, -- are ProgramData, not Parameters.
          if (IsAlpha(InputByte) || IsDigit(InputByte) || IsSpecialCharacter(InputByte))
          {
            InputIndex++;
            mTokenSb.Append(InputByte);
          }
          else
          {
            eTokenValue = eToken.ProgramMnemonic;
            State = eState.TokenStart;
          }
          break;
        case eState.NumericSuffix:
          // Program Mnemonic is succeeded by numerics
          if (IsDigit(InputByte))
          {
            InputIndex++;
            SuffixSb.Append(InputByte);
          }
          else
          {
            mTokenSb.Length = 0;
            mTokenSb.Append(SuffixSb.ToString());
            eTokenValue = eToken.NumericSuffix;
            State = eState.TokenStart;
          }

          break;



        // First allowed form begins with period ' . '
        case eState.DecimalNumericMantissaStart:
          // A lone sign or '.' must be followed by a digit. "+.5" is accepted, "+x" is an error.
          if (IsDigit(InputByte))
          {
            InputIndex++;
            mTokenSb.Append(InputByte);
            State = eState.DecimalNumericMantissa;
          }
          else
            if (InputByte == '.')
            {
              InputIndex++;
              mTokenSb.Append(InputByte);

              if (DecimalPointEntered == false)
              {
                DecimalPointEntered = true;
              }
              else
              {
                eTokenValue = eToken.SyntaxError;
                State = eState.TokenStart;
              }
            }
            else
            {
              InputIndex++;
              mTokenSb.Append(InputByte);
              State = eState.TokenStart;
              eTokenValue = eToken.SyntaxError;
            }

          break;


        case eState.DecimalNumericMantissa:
          if (IsDigit(InputByte))
          {
            // If from state DecimalNumericExponent and whitespace is
            //  entered, syntax error is thrown.
            if (WhitespaceEntered == true)
            {
              eTokenValue = eToken.DecimalNumericProgramData;
              State = eState.TokenStart;

            }
            else
            {
              InputIndex++;
              mTokenSb.Append(InputByte);
            }
          }
          else
            if (InputByte == '.')
            {
              if (WhitespaceEntered == true)
              {
                eTokenValue = eToken.DecimalNumericProgramData;
                State = eState.TokenStart;
              }
              else
              {
                InputIndex++;
                mTokenSb.Append(InputByte);

                if (DecimalPointEntered == false)
                {
                  DecimalPointEntered = true;
                }
                else
                {
                  eTokenValue = eToken.SyntaxError;
                  State = eState.TokenStart;
                }
              }
            }
            else
              // If we are in form, .nr1E-<whitespace>WhitespaceEntered is set to true.
              // WhitespaceEntered only applies to DecimalNumericExponent state.
              if (IsWhitespace(InputByte))
              {
                InputIndex++;
                WhitespaceEntered = true;
              }
              else
                if (IsStartOfExponent(InputByte))
                {
                  // Sign and whitespace flags are cleared so the exponent may take its own single
                  // sign, e.g. "1.5E-3".
                  InputIndex++;
                  mTokenSb.Append(InputByte);
                  SignEntered = false;
                  WhitespaceEntered = false;
                  State = eState.DecimalNumericExponentStart;
                }
                // At this state, need to determine if decimal numeric program data is at the end.
                // if not, must be dealing with a suffix.
                else
                  if (IsAlpha(InputByte))
                  {
                    // The number token is returned while the first suffix letter is already
                    // consumed into SuffixSb. mTokenSb still holds the number, e.g. "10MHZ" gives
                    // "10" then suffix "MHZ".
                    eTokenValue = eToken.DecimalNumericProgramData;

                    InputIndex++;
                    SuffixSb.Length = 0;
                    SuffixSb.Append(InputByte);
                    State = eState.DecimalNumericSuffix;
                  }
                  else
                    if (InputByte == '/')
                    {
                      eTokenValue = eToken.DecimalNumericProgramData;

                      InputIndex++;
                      SuffixSb.Length = 0;
                      SuffixSb.Append(InputByte);
                      State = eState.DecimalNumericSuffixStart;
                    }
                    else
                    {
                      // Any other character, such as ',' or ';' or a newline, ends the number
                      // unconsumed. TokenStart then reads it.
                      eTokenValue = eToken.DecimalNumericProgramData;
                      State = eState.TokenStart;
                    }

          break;

        case eState.DecimalNumericSuffixStart:
          if (IsAlpha(InputByte))
          {
            InputIndex++;
            SuffixSb.Append(InputByte);
            State = eState.DecimalNumericSuffix;
          }
          else
          {
            // A '/' with no unit letter after it is an error. The error text is the suffix so far
            // plus the bad character.
            InputIndex++;
            mTokenSb.Length = 0;
            mTokenSb.Append(SuffixSb.ToString());
            mTokenSb.Append(InputByte);
            eTokenValue = eToken.SyntaxError;
            State = eState.TokenStart;
          }

          break;

        case eState.DecimalNumericSuffix:
          // Unit suffixes may hold digits, '-', '.' and '/', e.g. "M/S2".
          if (IsAlpha(InputByte) || IsDigit(InputByte) || InputByte == '-' || InputByte == '.' || InputByte == '/')
          {
            InputIndex++;
            SuffixSb.Append(InputByte);
          }
          else
          {
            // The suffix replaces the numeric text in mTokenSb so that TokenString returns the
            // unit.
            mTokenSb.Length = 0;
            mTokenSb.Append(SuffixSb.ToString());
            eTokenValue = eToken.DecimalNumericSuffix;
            State = eState.TokenStart;
          }
          break;


        case eState.DecimalNumericExponentStart:
          // A gap is allowed after 'E' before the sign. Once a sign has been seen, a gap is an
          // error.
          if (IsWhitespace(InputByte))
          {
            InputIndex++;
            WhitespaceEntered = true;

            if (SignEntered == true)
            {
              // This second increment also skips the character after the whitespace.
              InputIndex++;
              eTokenValue = eToken.SyntaxError;
              State = eState.TokenStart;
            }
          }
          else
            if (InputByte == ('+') || InputByte == MINUS)
            {
              InputIndex++;
              mTokenSb.Append(InputByte);

              if (SignEntered == false)
              {
                SignEntered = true;
              }
              else
              {
                eTokenValue = eToken.SyntaxError;
                State = eState.TokenStart;
              }
            }
            else
              if (IsDigit(InputByte))
              {
                InputIndex++;
                mTokenSb.Append(InputByte);
                WhitespaceEntered = false;
                State = eState.DecimalNumericExponent;
              }
              else
              {
                InputIndex++;
                mTokenSb.Append(InputByte);

                eTokenValue = eToken.SyntaxError;
                State = eState.TokenStart;
              }

          break;

        case eState.DecimalNumericExponent:
          if (IsDigit(InputByte))
          {
            // If from state DecimalNumericExponent and whitespace is entered, syntax error is thrown.
            if (WhitespaceEntered == true)
            {
              eTokenValue = eToken.DecimalNumericProgramData;
              State = eState.TokenStart;

            }
            else
            {
              InputIndex++;
              mTokenSb.Append(InputByte);
            }


          }
          else
            // If we are in form, .nr1E-<whitespace>WhitespaceEntered is set to true.
            // WhitespaceEntered only applies to DecimalNumericExponent state.
            if (IsWhitespace(InputByte))
            {
              InputIndex++;
              WhitespaceEntered = true;
            }
            else
              if (IsAlpha(InputByte))
              {
                eTokenValue = eToken.DecimalNumericProgramData;

                InputIndex++;
                SuffixSb.Length = 0;
                SuffixSb.Append(InputByte);
                State = eState.DecimalNumericSuffix;
              }
              else
                if (InputByte == '/')
                {
                  eTokenValue = eToken.DecimalNumericProgramData;

                  InputIndex++;
                  SuffixSb.Length = 0;
                  SuffixSb.Append(InputByte);
                  State = eState.DecimalNumericSuffixStart;
                }
                else
                {
                  eTokenValue = eToken.DecimalNumericProgramData;
                  State = eState.TokenStart;
                }
          break;
        // Strings take any character, including newline, until a closing quote. If none comes, the
        // string runs to the end of the input.
        case eState.DoubleQuotedString:
          if (InputByte == DOUBLE_QUOTE || InputByte == SINGLE_QUOTE)
          {
            InputIndex++;
            eTokenValue = eToken.StringProgramData;
            State = eState.TokenStart;

          }
          else
          {
            InputIndex++;
            mTokenSb.Append(InputByte);
          }
          break;

        // In "#<n><n digits><data>", n must be 1 to 9. A zero here (indefinite length) is rejected
        // as a syntax error.
        case eState.ArbitraryBlockDataStart:
          // TO BREAK A TIE:  Check if first character is NOT zero. If so, then we
          // are defined in the IEEE 488.2 specified nr1ArbitraryBlock state of
          // ArbitraryBlockHeader.
          if (IsNonzeroDigit(InputByte))
          {
            // Subtracting 48 ('0') turns the digit character into its count, e.g. '3' gives 3
            // length digits to read next.
            NumDigitElements = InputByte - 48;
            InputIndex++;

            State = eState.ArbitraryBlockDataSize;
            BlockDataSize = 0;
          }
          else
          {
            eTokenValue = eToken.SyntaxError;
            State = eState.TokenStart;
          }
          break;

        case eState.ArbitraryBlockDataSize:
          // Reads exactly NumDigitElements digits as a decimal byte count, e.g. "#15hello" gives a
          // count of 5. When the count reaches zero the current character is not consumed, so it
          // becomes the first data character.
          if (NumDigitElements > 0)
          {
            if (IsDigit(InputByte))
            {
              NumDigitElements -= 1;
              BlockDataSize = BlockDataSize * 10 + (InputByte - 48);
              InputIndex++;
            }
            else
            {
              eTokenValue = eToken.SyntaxError;
              BlockDataSize = 0;
              State = eState.TokenStart;
            }
          }
          else
          {
            State = eState.ArbitraryBlockData;
          }
          break;

        case eState.ArbitraryBlockData:

          // Check input lengths and provide error handling.
          //* This is more than what is specified by IEEE488.2.
          //* At mInput[0], InputCount = 1.
          //  Therefore, block data cannot be longer than the amount of data remaining.

          if ((InputCount - InputIndex) < BlockDataSize)
          {
            eTokenValue = eToken.SyntaxError;
            BlockDataSize = 0;
            State = eState.TokenStart;
          }
          else
          {
            // The data may contain any character, newlines included. It is skipped by its length,
            // not scanned.
            mBlockData = new ArraySegment<char>(mInput, InputIndex, BlockDataSize);

            InputIndex += BlockDataSize;

            eTokenValue = eToken.ArbitraryBlockProgramData;
            State = eState.TokenStart;

          }
          break;
      }


      return eTokenValue;
    }

    private bool IsWhitespace(char b)
    {
      // Every control character up to 32 except '\n' (10) counts as whitespace, so CR and NUL are
      // ignored as gaps while newline stays the terminator.
      if ((b >= '\0') && (b <= 9))
      {
        return true;  // Control characters
      }
      else
        if ((b >= 11) && (b <= 32))
        {
          return true;  // control characters && space---only allow carriage return
        }
        else
        {
          return false;
        }
    }
    private bool IsSpecialCharacter(char b)
    {
      if (b == '/')
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    private bool IsAlpha(char b)
    {
      if ((b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z'))
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    internal static bool IsDigit(char b)
    {
      if ((b >= '0') && (b <= '9'))
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    private bool IsNonzeroDigit(char b)
    {
      // Rejects '0' so a block header cannot give zero length digits.
      if ((b > '0') && (b <= '9'))
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    private bool IsStartOfExponent(char b)
    {
      if (b == 'E' || b == 'e')
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    // Constants

    private const int TokenStringCapacity = 42;


    // Fields
    private eState State;
    private char[] mInput;
    private int InputIndex;
    private int previousIndex;
    private int InputCount;
    private int LastInputIndex;
    private StringBuilder mTokenSb;

    // Floating-point Machine keeps track of floats scanned; 
    //  forms are: .nr2, 1.2, ++13

    private bool DecimalPointEntered = false;
    private bool WhitespaceEntered = false;
    private bool SignEntered = false;

    private StringBuilder SuffixSb;

    private int NumDigitElements;  // Number of characters specifying a length of an arbitrary block.
    private int BlockDataSize;     // Size of incoming arbitrary block data.
    private ArraySegment<char> mBlockData;
    private bool _parameterStart = false;

    //# Notes:
    // 1. Numeric Expression Intervals are defined in IEEE488.2, 7.6.4.2.4
    // 2. See IEEE488.2, 7.7.7.2 for allowed DecimalNumericProgramData forms; all floating point.


    private enum eState
    {
      TokenStart = 0,
      Whitespace,
      HeaderMnemonic,
      Parameter,
      CommonCommandStart,
      CommonCommand,
      DecimalNumericMantissaStart,
      DecimalNumericMantissa,
      DecimalNumericExponentStart,
      DecimalNumericExponent,
      DecimalNumericExponentEnd,
      DecimalNumericSuffixStart,
      DecimalNumericSuffix,
      DoubleQuotedString,
      NumericSuffix,
      ArbitraryBlockDataStart,
      ArbitraryBlockDataSize,
      ArbitraryBlockData
    }

    /// <summary>
    /// These are byte constants compared against chars, so they match only their ASCII code points.
    /// </summary>
    private const byte NEWLINE = (byte)'\n';
    private const byte DOUBLE_QUOTE = (byte)'\"';
    private const byte NUMBER_SIGN = (byte)'#';
    private const byte SINGLE_QUOTE = (byte)'\'';
    private const byte ASTERISK = (byte)'*';
    private const byte PLUS = (byte)'+';
    private const byte COMMA = (byte)',';
    private const byte MINUS = (byte)'-';
    private const byte DECIMAL_POINT = (byte)'.';
    private const byte FORWARD_SLASH = (byte)'/';
    private const byte COLON = (byte)':';
    private const byte SEMICOLON = (byte)';';
    private const byte QUESTION_MARK = (byte)'?';
    private const byte UNDERSCORE = (byte)'_';
  }
}
