/*
 * Turns any string into a column name of ASCII letters, digits and underscores that starts with a
 * letter: leading non-letters are removed and later disallowed characters become underscores.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Shared.Semantic;

public static class CleanColumnName
{
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static string GetCleanColumnName(string str)
  {
    str = str.Replace("¼", "e").Replace("¾", "ss").Replace("¤", "s").Replace("Ý", "E").Replace("Ü", "SS").Replace("ô", "S").Replace("þ", "Ae");
    char[] chars = str.ToCharArray();
    bool changed = false;
    for (int index = 0; index < chars.Length; ++index)
    {
      char ch = chars[index];
      // Digits and underscores are kept only after position 0, so "12a" becomes "a".
      if ((ch < 'a' || ch > 'z') && (ch < 'A' || ch > 'Z') && (index == 0 || ch < '0' || ch > '9') && (index == 0 || ch != '_'))
      {
        if (index == 0)
        {
          char[] shortened = new char[chars.Length - 1];
          Array.Copy(chars, 1, shortened, 0, shortened.Length);
          chars = shortened;
          // Step back so the character just shifted into position 0 is checked too.
          --index;
        }
        else
          chars[index] = '_';
        changed = true;
      }
    }
    if (!changed)
      return str;
    if (chars.Length == 0)
    {
      double result;
      // Every character was removed, as with "1.5": numeric input becomes "v_1.5", and any other
      // input gets a random unique name.
      return double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? "v_" + str : "column_" + Guid.NewGuid().ToString();
    }
    return new string(chars);
  }
}
