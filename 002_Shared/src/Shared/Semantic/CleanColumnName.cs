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
    char[] chArray1 = str.ToCharArray();
    bool flag = false;
    for (int index = 0; index < chArray1.Length; ++index)
    {
      char ch = chArray1[index];
      if ((ch < 'a' || ch > 'z') && (ch < 'A' || ch > 'Z') && (index == 0 || ch < '0' || ch > '9') && (index == 0 || ch != '_'))
      {
        if (index == 0)
        {
          char[] chArray2 = new char[chArray1.Length - 1];
          Array.Copy((Array) chArray1, 1, (Array) chArray2, 0, chArray2.Length);
          chArray1 = chArray2;
          --index;
        }
        else
          chArray1[index] = '_';
        flag = true;
      }
    }
    if (!flag)
      return str;
    if (chArray1.Length == 0)
    {
      double result;
      return double.TryParse(str, NumberStyles.Any, (IFormatProvider) CultureInfo.InvariantCulture, out result) ? "v_" + str : "column_" + Guid.NewGuid().ToString();
    }
    return new string(chArray1);
  }
}
