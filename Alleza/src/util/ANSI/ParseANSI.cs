/*
 * Turns ANSI/VT-style terminal text into a list of characters tagged with colors, and can also
 * draw that list into a RichTextBox. GetDecodedString queues its argument in a shared list.
 * ParseBuffer then takes the oldest queued string and feeds each character, as a byte, through a
 * mode-driven state machine. Plain bytes go to PutChar, ESC switches to escape mode, and ESC [
 * switches to CSI mode, where digits and semicolons build a parameter list until a final byte
 * picks a handler. Only SGR colors, CSI 2 J, BS, HT and CR change the output; most other handlers
 * are empty. The decoded list, colors and queue are static and shared by all instances, while
 * parse mode and parameters are per instance, so a sequence split across two strings carries over
 * to the next call.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Alleza.ThreadSafe;

namespace Alleza.util.ANSI
{
   /// <summary>
   /// ANSI Parser Unit
   /// </summary>
   public class ParseANSI
   {
      /// <summary>
      /// Output of PutChar, one ANSIChar per decoded character. It is static, so every parser
      /// instance appends to and clears the same list.
      /// </summary>
      public static ArrayList DecodedANSICode = new ArrayList();
      /// <summary>
      /// FIFO of raw strings waiting to be parsed. AddANSIString appends at the end and
      /// GetANSIString removes from index 0.
      /// </summary>
      public static ArrayList RxANSIStrings = new ArrayList();
      /// <summary>
      /// Current foreground color, copied into each ANSIChar by PutChar. It is static, so a color
      /// set by one instance affects all of them.
      /// </summary>
      private static Color fontcolor = new Color();
      private static Color backgroudcolor = new Color();
      /// <summary>
      /// Palette indexed by SGR code minus 30 (foreground) or minus 40 (background). CSSetAttr only
      /// reaches indexes 0 to 7.
      /// </summary>
      public static Color[] ANSIColor = new Color[]
           {
               Color.Black, Color.Red, Color.LawnGreen, Color.Yellow,
               Color.Blue, Color.Magenta, Color.Cyan, Color.WhiteSmoke,
               Color.DarkGray, Color.MistyRose, Color.MediumSeaGreen, Color.LightYellow,
               Color.MediumBlue, Color.Pink, Color.LightCyan, Color.DarkGray
           };

      /// <summary>
      /// When set, GetDecodedString casts this to RichTextBox and draws each decoded character into
      /// it.
      /// </summary>
      public object DebugLog;
      /// <summary>
      /// Number of intermediate bytes (0x20 to 0x2F) seen in the current escape or CSI sequence,
      /// capped at IntCharMax. ParseCS uses it to pick a dispatch table.
      /// </summary>
      public int ICount;

      /// <summary>
      /// Upper bound on CSI parameters. Param is sized NParamMax + 1 because parameters are stored
      /// from index 1.
      /// </summary>
      private const int NParamMax = 16;
      /// <summary>
      /// Upper bound on stored intermediate bytes. IntChar is also used from index 1.
      /// </summary>
      private const int IntCharMax = 5;

      /// <summary>
      /// Index of the parameter currently being filled in Param. ParseEscape starts it at 1 and
      /// each ';' moves it on.
      /// </summary>
      private int NParam;
      /// <summary>
      /// CSI numeric parameters. A value of -1 means the parameter was omitted, and handlers such
      /// as CSScreenErase and CSSetAttr treat that as 0.
      /// </summary>
      private int[] Param = new int[NParamMax + 1];
      private byte[] IntChar = new byte[IntCharMax + 1];
      /// <summary>
      /// True only until the first byte after "ESC [" is handled, so a private marker is recognised
      /// only in that first position.
      /// </summary>
      private bool FirstPrm;
      /// <summary>
      /// Private-marker byte ('&lt;' to '?') of the current CSI, or 0 for a standard sequence.
      /// ParseCS uses it to route '&gt;' to CSGT and '?' to CSQuest.
      /// </summary>
      private byte Prv;
      /// <summary>
      /// Selects which handler ParseBuffer gives the next byte to. ParseControl, ParseEscape and
      /// ParseCS switch it between ModeFirst, ModeESC and ModeCSI.
      /// </summary>
      private ParseModes ParseMode;

      public bool JustAfterESC;

      /// <summary>
      /// Set by CSScreenErase for code 2. The next PutChar copies it into its ANSIChar and then
      /// clears it, so only one character carries the flag.
      /// </summary>
      public bool clearscreen;

      public Color Forecolor
      {
         set { fontcolor = value; }
         get { return fontcolor; }
      }

      public Color Backgroundcolor
      { set { backgroudcolor = value; }
         get { return backgroudcolor; }
      }

      /// <summary>
      /// Resets the shared static colors, so creating any instance also changes the colors used by
      /// every existing instance.
      /// </summary>
      public ParseANSI()
      {
         backgroudcolor = Color.Black;
         fontcolor = Color.DarkGray;
      }

      public bool UndoEnabled()
      {
         return true;
      }

      public bool RedoEnabled()
      {
         return true;
      }

      public void ResetSBuffers()
      { }

      public void ResetTerminal()
      {
      }

      public void ResetCharSet()
      {
      }

      public void MoveToMainScreen()
      {
      }

      public void MoveToStatusLine()
      {
      }

      public void HideStatusLine()
      { }

      public void ChangeTerminalSize(int Nx, int Ny)
      {
      }

      /// <summary>
      /// Backspace is stored as character 8. GetDecodedString later turns it into deleting the last
      /// character of the RichTextBox.
      /// </summary>
      public void BackSpace()
      {
         PutChar(8);
      }

      public void CarriageReturn()
      {
         PutChar(13);
      }

      /// <summary>
      /// Adds nothing to DecodedANSICode, so LF, VT and FF leave no character in the output.
      /// </summary>
      public void LineFeed(byte b)
      {
      }

      public void Tab()
      {
         PutChar(0x9);
      }

      /// <summary>
      /// Records one visible byte with the colors that are current at this moment. Color changes
      /// made later by SGR do not affect characters already added.
      /// </summary>
      public void PutChar(byte b)
      {
         ANSIChar ansiChar = new ANSIChar();
         ansiChar.character = b;
         ansiChar.fontcolor = fontcolor;
         ansiChar.backgroundcolor = backgroudcolor;
         ansiChar.clearscreen = clearscreen;
         DecodedANSICode.Add(ansiChar);
         // Clearing the flag right away ties the screen clear to exactly one character: the first
         // one added after CSI 2 J.
         clearscreen = false;
      }

      public void PutKanji(byte b)
      {
      }

      public void PutDebugChar(byte b)
      {
      }

      public void PrnParseControl(byte b)
      {
      }

      /// <summary>
      /// Handles C0 control bytes from any mode. Bytes 0x80 and above are treated as printable.
      /// Control bytes without a case here (BEL, NUL, etc.) are dropped.
      /// </summary>
      public void ParseControl(byte b)
      {
         if (b >= 0x80)
         {
            PutChar(b);
            return;
         }
         switch (b)
         {
            case 0x8://BS 
               BackSpace();
               break;
            case 0x9://HT 
               Tab();
               break;
            case 0xa://LF 
            case 0xb://VT 
               LineFeed(b);
               break;
            case 0xc://FF 
               LineFeed(b);
               break;
            case 0xd: //CR
               CarriageReturn();
               break;
            // CAN and SUB cancel any sequence in progress and return to plain-text parsing without
            // printing anything.
            case 0x18: //CAN
               ParseMode = ParseModes.ModeFirst;
               break;
            case 0x1a: //SUB
               ParseMode = ParseModes.ModeFirst;
               break;
            case 0x1b: //ESC
               // A new ESC discards the intermediates of the previous sequence. This also restarts
               // parsing when ESC arrives in the middle of another escape or CSI.
               ICount = 0;
               JustAfterESC = true;
               ParseMode = ParseModes.ModeESC;
               break;
         }
      }

      public void SaveCursor()
      {
      }

      public void RestoreCursor()
      {
      }

      public void AnswerTerminalType()
      {
      }

      public void ESCSharp(byte b)
      {
      }

      public void ESCDBCSSelect(byte b)
      {
      }

      public void ESCSelectCode(byte b)
      {
      }

      public void ESCSBCSSelect(byte b)
      {
      }

      public void PrnParseEscape(byte b)
      {
      }

      /// <summary>
      /// Handles the final byte of an ESC sequence. Only '[' with no intermediates opens a CSI.
      /// Every other final byte, including '[' after an intermediate, is dropped and plain parsing
      /// resumes.
      /// </summary>
      public void ParseEscape(byte b)
      {
         if (ICount == 0 && b == 0x5b) // [ CSI
         {
            ICount = 0;
            FirstPrm = true;
            NParam = 1;
            // -1 marks the first parameter as omitted until a digit arrives. For example, "ESC [
            // J" keeps it at -1, which CSScreenErase reads as 0.
            Param[1] = -1;
            Prv = 0;
            ParseMode = ParseModes.ModeCSI;
         }
         else
         {
            ParseMode = ParseModes.ModeFirst;
         }
      }

      /// <summary>
      /// Routes each byte after ESC by range. Control bytes are handled at once, intermediates are
      /// collected, and a final byte ends the sequence. Bytes 0x7F and 0xA0 and above are ignored,
      /// and the mode stays ESC.
      /// </summary>
      public void EscapeSequence(byte b)
      {
         if (b <= 0x1f)
            ParseControl(b);
         else if (b >= 0x20 && b <= 0x2f)
         {
            // Once IntCharMax intermediates are stored, each further one overwrites the last slot
            // instead of growing past the array.
            if (ICount < IntCharMax)
               ICount++;
            IntChar[ICount] = b;
         }
         else if (b >= 0x30 && b <= 0x7e)
            ParseEscape(b);
         else if (b >= 0x80 && b <= 0x9f)
            ParseControl(b);
         // Cleared after every byte, so it is true only between ESC and the byte that follows it.
         JustAfterESC = false;
      }

      public void CSInsertCharacter()
      {
      }

      public void CSCursorUp()
      {
      }

      public void CSCursorUp1()
      {
      }

      public void CSCursorDown()
      {
      }

      public void CSCursorDown1()
      {
      }

      /// <summary>
      /// Erase-in-display. Only parameter 2 acts: it throws away characters decoded but not yet
      /// returned in this call, and marks the next character as a screen clear.
      /// </summary>
      public void CSScreenErase()
      {
         if (Param[1] == -1)
            Param[1] = 0;
         switch (Param[1])
         {
            case 0:  //CSI 0 J
            case 1:  //CSI 1 J
            default:
               break;
            case 2:  //CSI 2 J  Clear screen 
               if (DecodedANSICode != null)
                  DecodedANSICode.Clear();
               // The clear is not drawn here. It travels on the next PutChar's ANSIChar, and
               // GetDecodedString clears the RichTextBox when it reaches that character.
               clearscreen = true;

               break;
         }
      }

      public void CSInsertLine()
      {
      }

      public void CSLineErase()
      {
      }

      public void CSDeleteNLines()
      {
      }

      public void CSDeleteCharacter()
      {
      }

      public void CSEraseCharacter()
      {
      }

      public void CSMoveToColumnN()
      {
      }

      public void CSCursorRight()
      {
      }

      public void CSCursorLeft()
      {
      }

      public void CSMoveToLineN()
      {
      }

      public void CSMoveToXY()
      {
      }

      public void CSDeleteTabStop()
      {
      }

      public void CS_h_Mode()
      {
      }

      public void CS_i_Mode()
      {
      }

      public void CS_l_Mode()
      {
      }

      public void CS_n_Mode()
      {
      }

      /// <summary>
      /// Applies every collected SGR parameter in order, so later codes win. For example, "ESC [ 1
      /// ; 31 ; 44 m" gives Param 1, 31, 44: 1 changes nothing, 31 sets the foreground to
      /// ANSIColor[1], and 44 sets the background to ANSIColor[4].
      /// </summary>
      public void CSSetAttr()
      {
        for (int i = 1;i <= NParam;i++)//向こうでこのように処理しているみたい(力技
        {
          // An omitted parameter (-1) becomes 0. "ESC [ m" therefore behaves like code 0, which
          // changes no color here.
          int u = Param[i];
          if (u < 0)
          {
            u = 0;
          }
          switch (u)
          {
            case 0:
              break;
            case 1:
              break;
            case 2:
              break;
            case 3:
              break;
            case 4:
              break;
            case 5:
              break;
            case 6:
              break;
            case 7:
              break;
            case 22:
              break;
            case 23:
              break;
            case 24:
              break;
            case 25:
              break;
            case 26:
              break;
            case 27:
              break;
          }
          // Only codes 30 to 37 and 40 to 47 reach the palette. Other values, such as 90 to 97,
          // leave the colors as they are.
          if (u >= 30 && u <= 37)
          {
            fontcolor = ANSIColor[u-30];
          }
          else if (u >= 40 && u <= 47)
          {
            backgroudcolor = ANSIColor[u-40];
          }
          else if (u == 100)
          {
            // Code 100 sets black text on a white background. These colors do not come from the
            // ANSIColor palette.
            fontcolor = Color.Black;
            backgroudcolor = Color.White;
          }
        }
		}

      public void CSSetScrollRegion()
      {
      }

      public void CSSunSequence()
      {
      }

      public void CSGT(byte b)
      {
      }

      public void CSQExchangeColor()
      {
      }

      public void CSQ_h_Mode()
      {
      }

      public void CSQ_i_Mode()
      {
      }

      public void CSQ_l_Mode()
      {
      }

      public void CSQ_n_Mode()
      {
      }

      /// <summary>
      /// Dispatch for private "ESC [ ?" sequences by final byte. All the targets have empty bodies,
      /// so these sequences are consumed without any effect.
      /// </summary>
      public void CSQuest(byte b)
      {
         switch (b)
         {
            case 0x4b:  // CSI ? K DECSEL
               CSLineErase();
               break;
            case 0x68: //  h   DECSM
               CSQ_h_Mode();
               break;
            case 0x69: //  i
               CSQ_i_Mode();
               break;
            case 0x6c:  // l    DECRM
               CSQ_l_Mode();
               break;
            case 0x6e:
               CSQ_n_Mode();
               break;
         }
      }

      public void SoftReset()
      {
      }

      /// <summary>
      /// Only "!p" is acted on. It calls SoftReset, which has an empty body.
      /// </summary>
      public void CSExc(byte b)
      {
         if (b == 0x70)      // !p
            SoftReset();
      }

      public void CSDouble(byte b)
      {
         if (b == 0x70)
            SoftReset();
      }

      public void CSDol(byte b)
      {
      }

      /// <summary>
      /// Parses the Control Sequence Functions as they are parsed from the print stream
      /// </summary>
      /// <param name="b"></param>
      public void PrnParseCS(byte b)
      {
      }

      /// <summary>
      /// Dispatches a CSI on its final byte. With no intermediates it uses the standard or private
      /// table chosen by Prv; with exactly one it uses the '!', '"' or '$' table. Sequences with
      /// two or more intermediates are consumed silently.
      /// </summary>
      public void ParseCS(byte b)
      {
         // ICount counts intermediates received after '[' because ParseEscape reset it to 0.
         switch (ICount)
         {
            case 0:
               switch (Prv)
               {
                  case 0:  /* for standard, non-private CSI */
                     switch (b)
                     {
                        case 0x40: /* 0x40 = @ */
                           CSInsertCharacter();
                           break;
                        case 0x41: /* 0x41 = A */
                           CSCursorUp();
                           break;
                        case 0x42: /* 0x42 = B */
                           CSCursorDown();
                           break;
                        case 0x43: /* 0x43 = C */
                           CSCursorRight();
                           break;
                        case 0x44: /* 0x44 = D */
                           CSCursorLeft();
                           break;
                        case 0x45: /* 0x45 = E */
                           CSCursorDown1();
                           break;
                        case 0x46: /* 0x46 = F */
                           CSCursorUp1();
                           break;
                        case 0x47: /* 0x47 = G */
                           CSMoveToColumnN();
                           break;
                        case 0x48: /* 0x48 = H -- Cursor Position (CUP) */
                           CSMoveToXY();
                           break;
                        case 0x4a: /* 0x4a = J */
                           CSScreenErase();
                           break;
                        case 0x4b: /* 0x4b = K */
                           CSLineErase();
                           break;
                        case 0x4c: /* 0x4c = L */
                           CSInsertLine();
                           break;
                        case 0x4d:
                           /* 0x4d = M */
                           CSDeleteNLines();
                           break;
                        case 0x50: /* 0x50 = P */
                           CSDeleteCharacter();
                           break;
                        case 0x58: /* 0x58 = X */
                           CSEraseCharacter();
                           break;
                        case 0x60: /* 0x60 = ` */
                           CSMoveToColumnN();
                           break;
                        case 0x61: /* 0x61 = a */
                           CSCursorRight();
                           break;
                        case 0x63: /* 0x63 = c */
                           AnswerTerminalType();
                           break;
                        case 0x64: /* 0x64 = d */
                           CSMoveToLineN();
                           break;
                        case 0x65: /* 0x65 = e */
                           CSCursorUp();
                           break;
                        case 0x66: /* 0x66 = f */
                           CSMoveToXY();
                           break;
                        case 0x67: /* 0x67 = g */
                           CSDeleteTabStop();
                           break;
                        case 0x68: /* 0x68 = h (CSI Pm h) */
                           CS_h_Mode();
                           break;
                        case 0x69:
                           /* 0x69 = i (CSI Pm i) */
                           CS_i_Mode();
                           break;
                        case 0x6c: /* 0x6c = l (CSI Pm l) */
                           CS_l_Mode();
                           break;
                        case 0x6d: /* 0x6d = m (CSI Pm m) */
                           CSSetAttr();
                           break;
                        case 0x6e:
                           /* 0x6e = n */
                           CS_n_Mode();
                           break;
                        case 0x72:
                           /* 0x72 = r */
                           CSSetScrollRegion();
                           break;
                        case 0x73:
                           /* 0x73 = s (CSI s)*/
                           SaveCursor();
                           break;
                        case 0x74: /* 0x74 = t */
                           CSSunSequence();
                           break;
                        case 0x75: /* 0x75 = u (CSI u)*/
                           RestoreCursor();
                           break;
                     }
                     break;
                  // Prv values '<' and '=' have no case, so those private sequences are dropped.
                  case 0x3e: /* Private CSI is ESC [ > */
                     CSGT(b);
                     break;
                  case 0x3f: /* Private CSI is ESC [ ? */
                     CSQuest(b);
                     break;
               }
               break;
            case 1:
               switch ((char)IntChar[1])
               {
                  case '!':
                     CSExc(b);
                     ParseMode = ParseModes.ModeFirst;
                     break;
                  case '"':
                     CSDouble(b);
                     ParseMode = ParseModes.ModeFirst;
                     break;
                  case '$':
                     CSDol(b);
                     ParseMode = ParseModes.ModeFirst;
                     break;
               }
               break;
         }
         // Whatever was dispatched, the sequence ends here and the next byte is parsed as plain
         // text.
         ParseMode = ParseModes.ModeFirst;
      }

      /// <summary>
      /// Collects the body of a CSI one byte at a time. The rules follow this order: control bytes
      /// are handled at once, a final byte 0x40 to 0x7E dispatches, intermediates are stored,
      /// digits and ';' build parameters, and a leading '&lt;' to '?' sets Prv.
      /// </summary>
      public void ControlSequence(byte b)
      {
         // A control byte inside a CSI does not end the sequence unless it changes ParseMode
         // itself, as ESC, CAN and SUB do.
         if ((b <= 0x1f) || ((b >= 0x80) && (b <= 0x9f)))
            ParseControl(b);
         else if ((b >= 0x40) && (b <= 0x7e))
            ParseCS(b);
         else if ((b >= 0x20) && (b <= 0x2f))
         {
            if (ICount < IntCharMax) ICount++;
            IntChar[ICount] = b;
         }
         else if ((b >= 0x30) && (b <= 0x39))
         {
            // The first digit replaces the omitted marker -1 with 0 before accumulating. For
            // example, "12" goes -1 → 0 → 1 → 12.
            if (Param[NParam] < 0)
               Param[NParam] = 0;              /* NO parameter */
            // Digits stop being added once a value reaches 1000, so a value can grow to at most
            // 9999 and never overflows. For example, "123456" leaves 1234.
            if (Param[NParam] < 1000)
               Param[NParam] = Param[NParam] * 10 + b - 0x30;
         }
         else if (b == 0x3b)
         {
            // A ';' starts a new parameter marked as omitted. After 16 parameters, further ';'
            // bytes keep filling the last slot.
            if (NParam < NParamMax)
            {
               NParam++;
               Param[NParam] = -1;
            }
         }
         else if ((b >= 0x3c) && (b <= 0x3f) && (FirstPrm))
            Prv = b;
         // Cleared after any byte, including a digit or a control byte. This is why a marker such
         // as '?' counts only directly after '['.
         FirstPrm = false;
      }

      public void DeviceControl(byte b)
      {
      }

      public void DCUserKey(byte b)
      {
      }

      public void IgnoreString(byte b)
      {
      }

      public void XSequence(byte b)
      {
      }

      public void DLESeen(byte b)
      {
      }

      public void CANSeen(byte b)
      {
      }

      public bool CheckKanji(byte b)
      {
         return (true);
      }

      public bool ParseFirstJP(byte b)
      {
         return (true);
      }

      public static void ParseASCII(byte b)
      {
      }

      public static void UnicodeToCP932(ushort code, int data)
      {
      }

      public bool ParseFirstUTF8(byte b, int hfsplus_mode)
      {
         return (true);
      }

      public bool ParseFirstRus(byte b)
      {
         return (true);
      }

      /// <summary>
      /// Plain-text mode. C0 controls and 0x80 to 0x9F go to ParseControl, where bytes from 0x80 up
      /// are printed anyway. Printable ASCII and bytes 0xA0 and above become characters. DEL (0x7F)
      /// is dropped.
      /// </summary>
      public void ParseFirst(byte b)
      {
         if (b <= 0x1f)
            ParseControl(b);
         else if ((0x20 <= b) && (b <= 0x7e))
            PutChar(b);
         else if ((0x80 <= b) && (b <= 0x9f))
            ParseControl(b);
         else if (b >= 0xa0)
            PutChar(b);

      }

      /// <summary>
      /// Decodes only one queued string per call: the oldest, not necessarily the newest. If
      /// nothing is queued it returns without changing any state.
      /// </summary>
      public void ParseBuffer()
      {
         char xx;

         string s = GetANSIString();
         if (s == null) return;
         char[] charArray = s.ToCharArray();
         foreach (char item in charArray)
         {
            // Each character is cast to byte, which keeps only its low 8 bits. For example, U+3042
            // is parsed as 0x42 ('B').
            xx = item;
            switch (ParseMode)
            {
               case ParseModes.ModeFirst:
                  ParseFirst((byte)xx);
                  break;
               case ParseModes.ModeESC:
                  EscapeSequence((byte)xx);
                  break;
               case ParseModes.ModeDCS:
                  DeviceControl((byte)xx);
                  break;
               case ParseModes.ModeDCUserKey:
                  DCUserKey((byte)xx);
                  break;
               case ParseModes.ModeSOS:
                  IgnoreString((byte)xx);
                  break;
               case ParseModes.ModeCSI:
                  ControlSequence((byte)xx);
                  break;
               case ParseModes.ModeXS:
                  XSequence((byte)xx);
                  break;
               case ParseModes.ModeDLE:
                  DLESeen((byte)xx);
                  break;
               case ParseModes.ModeCAN:
                  CANSeen((byte)xx);
                  break;
               // Any mode not listed, such as an enum value never set by this class, falls back to
               // plain-text parsing for this byte.
               default:
                  ParseMode = ParseModes.ModeFirst;
                  ParseFirst((byte)xx);
                  break;
            }
         }
      }

      /// <summary>
      /// Always returns true. The string is only queued and is parsed on a later ParseBuffer call.
      /// </summary>
      public bool AddANSIString(string str)
      {
         RxANSIStrings.Add(str);
         return (true);
      }

      /// <summary>
      /// Returns null when the queue is empty. ParseBuffer relies on this to do nothing.
      /// </summary>
      private string GetANSIString()
      {
         string ansiStr = null;
         if (RxANSIStrings.Count > 0)
         {
            ansiStr = (string)RxANSIStrings[0];
            RxANSIStrings.RemoveAt(0);
         }
         return ansiStr;
      }

      /// <summary>
      /// Queues the argument, parses the oldest queued string, then drains DecodedANSICode into the
      /// returned string. It also draws each character into DebugLog when that is set. Returns null
      /// if nothing was decoded, for example for "ESC [ 3 1 m" alone.
      /// </summary>
      public string GetDecodedString(string ansiString)
      {
         string returnStr = null;
         AddANSIString(ansiString);
         ParseBuffer();
         // Iterates the shared static list. Characters added by another instance and not yet
         // drained would also be returned here.
         foreach(ANSIChar ANSICode in DecodedANSICode)
         {
             if (DebugLog!=null)
             {
               // The RichTextBox is cleared before the flagged character is drawn, so that
               // character becomes the first one in the box.
               if(ANSICode.clearscreen)
               {
                     ((RichTextBox)DebugLog).InvokeIfNeeded(() => { ((RichTextBox)DebugLog).Clear(); });
               }
               // Backspace deletes the last character of the RichTextBox instead of being drawn.
               // It is still added to the returned string as character 8.
               if(ANSICode.character==0x8)
               {
                  ((RichTextBox)DebugLog).InvokeIfNeeded(() =>
                  {
                     // ReadOnly is lifted only for the deletion and is set back to true
                     // afterwards, whatever its earlier value.
                     if (((RichTextBox)DebugLog).TextLength > 0)
                     {
                        ((RichTextBox)DebugLog).ReadOnly = false;
                        ((RichTextBox)DebugLog).Select(((RichTextBox)DebugLog).TextLength - 1, 1);
                        ((RichTextBox)DebugLog).SelectedText = "";
                        ((RichTextBox)DebugLog).ReadOnly = true;
                     }
                  });
               }
               else
               {
                  ((RichTextBox)DebugLog).InvokeIfNeeded(() => {((RichTextBox)DebugLog).BackColor = ANSICode.backgroundcolor;});
                  ((RichTextBox)DebugLog).InvokeIfNeeded(() => {((RichTextBox)DebugLog).SelectionColor = ANSICode.fontcolor;});
                  ((RichTextBox)DebugLog).InvokeIfNeeded(() => {((RichTextBox)DebugLog).AppendText(((char)ANSICode.character).ToString());});
               }
             }

            // Every decoded character, including BS, HT and CR, goes into the result, whether or
            // not DebugLog is set.
            returnStr += ((char)ANSICode.character).ToString();
         }
         // Empties the shared list so the next call returns only newly decoded characters.
         DecodedANSICode.Clear();
         return returnStr;
      }
   }
}
