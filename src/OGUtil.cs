using System.Collections.Generic;
using System.Text;

public static class OGUtil
{
    /// <summary>
    /// One "key: value" a line; null gives an empty string.
    /// </summary>
    public static string ConvertDictionaryToString(Dictionary<string, string> dict)
    {
        if (dict == null)
            return string.Empty;

        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> pair in dict)
        {
            sb.Append(pair.Key).Append(": ").Append(pair.Value).Append("\n");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns the first of the ascending numbers that is not below value, or the last one when
    /// value is past them all. e.g. (7, 5, 10, 20) gives 10 and (25, 5, 10, 20) gives 20.
    /// </summary>
    public static int RoundUpToNearestNumber(int value, params int[] ascendingNumbers)
    {
        for (int i = 0; i < ascendingNumbers.Length; i++)
        {
            if (ascendingNumbers[i] >= value)
                return ascendingNumbers[i];
        }
        return ascendingNumbers[ascendingNumbers.Length - 1];
    }
}
