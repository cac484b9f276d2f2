namespace Alleza.util.ANSI
{
   /// <summary>
   /// States of the ParseANSI byte parser. ModeFirst is 0 because ParseANSI.ParseMode is never
   /// initialised, so a new parser starts in plain text.
   /// </summary>
   public enum ParseModes
   {
      ModeFirst = 0,
      ModeESC,
      ModeDCS,
      ModeDCUserKey,
      ModeSOS,
      ModeCSI,
      ModeXS,
      ModeDLE,
      ModeCAN
   }
}
