/*
 * Scans text from left to right, at each position taking the first keyword in list order that
 * matches there, then jumps past it so matches never overlap. FilterKeywords replaces every
 * character of each match with an asterisk.
 */
using System.Collections.Generic;
using System.Linq;

namespace DordeFen
{
    /// <summary>
    /// 敏感字查找: finds the keywords in a text, trying the longer words first at each place, and
    /// masks them.
    /// </summary>
    public class KeywordSearch
    {
        private readonly List<string> keywords;

        /// <summary>
        /// The words come ordered longest first; none (the list not loaded yet) finds nothing.
        /// </summary>
        public KeywordSearch(IOrderedEnumerable<string> words)
        {
            // Null and empty words are dropped, since an empty word would match at every position
            // without moving the scan forward.
            keywords = words == null ? new List<string>() : words.Where(w => !string.IsNullOrEmpty(w)).ToList();
        }

        public List<KeywordSearchResult> FindAllKeywords(string text)
        {
            List<KeywordSearchResult> results = new List<KeywordSearchResult>();
            if (string.IsNullOrEmpty(text))
            {
                return results;
            }
            int i = 0;
            while (i < text.Length)
            {
                string found = null;
                foreach (string word in keywords)
                {
                    // The whole word must fit in the rest of the text; with the words longest
                    // first, the longest match at this position wins.
                    if (string.CompareOrdinal(text, i, word, 0, word.Length) == 0 && i + word.Length <= text.Length)
                    {
                        found = word;
                        break;
                    }
                }
                if (found == null)
                {
                    i++;
                    continue;
                }
                // Example: keywords ab and a on the text abc give one result at index 0 for ab,
                // then no match at c, so FilterKeywords returns **c.
                results.Add(new KeywordSearchResult(i, found));
                i += found.Length;
            }
            return results;
        }

        public string FilterKeywords(string text)
        {
            List<KeywordSearchResult> results = FindAllKeywords(text);
            if (results.Count == 0)
            {
                return text;
            }
            char[] chars = text.ToCharArray();
            foreach (KeywordSearchResult result in results)
            {
                for (int i = 0; i < result.Keyword.Length; i++)
                {
                    chars[result.Index + i] = '*';
                }
            }
            return new string(chars);
        }
    }
}
