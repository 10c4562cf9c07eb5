/*
 * Reads the start of a delimited text file to show a preview. The first line gives the column
 * names, and up to a limit of further lines are split into rows. A space or NUL delimiter makes
 * FindDelimiter guess it from the header. Failures after opening come back as an error column and
 * an "Error" row instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace MELLAZO.LorvaTo.MiscClasses.CSV_Shape
{
    public static class CSVFile
    {
        /// <summary>
        /// Gets the semantic previewer.
        /// </summary>
        public static void GetSemanticPreviewer(string inputFile, char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData)
        {
            // Opened outside the try, so a missing or locked file throws to the caller instead of
            // giving the error preview.
            FileStream f = new FileStream(inputFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                StreamReader reader = new StreamReader(f, Encoding.Default, true);
                string curLine = reader.ReadLine();
                if (curLine == null)
                    throw new Exception("File is empty");

                //detect delimiter
                if (delimiter == ' ' || delimiter == 0)
                {
                    // Because a space or NUL means "detect", a space can never be used as the real
                    // delimiter here.
                    delimiter = FindDelimiter(curLine);
                }

                //first line is assumed to be the header
                string[] fields = curLine.Split(delimiter);
                if (fields == null || fields.Length == 0)
                    throw new Exception("No columns");
                columns = new List<string>(fields);
                recordCount = -1;

                previewData = new List<List<string>>();

                int recordCounter = 0;
                // The counter is tested before reading, so at most maxRecordCount lines are read:
                // with 2, the tests 0<2 and 1<2 read lines and 2<2 stops; zero or less reads none.
                while (recordCounter++ < maxRecordCount && (curLine = reader.ReadLine()) != null)
                {
                    string[] rowFields = curLine.Split(delimiter);
                    List<string> dataRow;
                    // A row whose field count differs from the header is kept as one message cell,
                    // so each read line still gives one row; splitting ignores quotes.
                    if (rowFields != null && rowFields.Length == fields.Length)
                        dataRow = new List<string>(rowFields);
                    else
                    {
                        dataRow = new List<string>();
                        dataRow.Add("Invalid row (column count mismatch)");
                    }
                    previewData.Add(dataRow);
                }
                recordCounter--;
            }
            catch (Exception ex)
            {
                // Any failure, including the two thrown above, replaces every output: the message
                // as the only column, count 0 and one "Error" row.
                columns = new List<string>();
                columns.Add(ex.Message);
                recordCount = 0;
                previewData = new List<List<string>>();
                previewData.Add(new List<string>());
                previewData[0].Add("Error");
            }
            finally
            {
                f.Close();
            }
        }

        public static char FindDelimiter(string line)
        {
            char[] chars = line.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
	        {
                // Letters and seven further listed codes are zeroed so they never win; digits,
                // spaces and punctuation still count.
                if (chars[i] >= 'a' && chars[i] <= 'z')
                    chars[i] = (char)0;
                else if (chars[i] >= 'A' && chars[i] <= 'Z')
                    chars[i] = (char)0;
                else if (chars[i] == (char)246 ||
                    chars[i] == (char)228 ||
                    chars[i] == (char)252 ||
                    chars[i] == (char)214 ||
                    chars[i] == (char)196 ||
                    chars[i] == (char)220 ||
                    chars[i] == (char)223)
                    chars[i] = (char)0;
	        }
            int[] charCounter = new int[0xffff];
            foreach (char c in chars)
            {
                int idx = (int) c;
                if (idx != 0)
                    charCounter[idx]++;        
            }

            // Strict greater-than keeps the lowest code on ties: in "a, b, c" space and comma both
            // occur twice, and space (32) wins over comma (44).
            int max = 0, maxIdx = 0; 
            for (int i = 0; i < charCounter.Length; i++)
            {
                if (charCounter[i] > max)
                {
                    max = charCounter[i];
                    maxIdx = i;
                }
            }

            // A header with no countable character, such as only letters, falls back to a
            // semicolon.
            if (maxIdx == 0)
                return ';';

            char delimiter = (char)maxIdx;
            return delimiter;
        }
    }
}
