/*
 * Filters sensitive words. KeywordsFilterClass.Init loads a word list asynchronously, splits it
 * into lines and sorts it longest first. TextFilter builds its KeywordSearch once, from whatever
 * WordArray holds when TextFilter is first used. Init's callback must therefore have completed
 * before then, because later loads do not reach Ks.
 */
using System.Linq;
using System;
namespace DordeFen
{
    public struct KeywordSearchResult
    {
        public KeywordSearchResult(int index, string keyword)
        {
            this.index = index;
            this.keyword = keyword;
        }

        /// <summary>
        /// Index -1 with an empty keyword marks "no match".
        /// </summary>
        public static readonly KeywordSearchResult Empty = new KeywordSearchResult(-1, string.Empty);

        public int Index
        {
            get { return index; }
        }

        public string Keyword
        {
            get { return keyword; }
        }
        private int index;
        private string keyword;
    }

    public class TextFilter
    {
        private static readonly KeywordSearch Ks = new KeywordSearch(KeywordsFilterClass.WordArray);

        public static bool FilterForBool(string word)
        {
            // Returns true when the text contains no keyword.
            return Ks.FindAllKeywords(word).Count <= 0;
        }

        public static string FilterForStr(string word)
        {
            string newLabelText = Ks.FilterKeywords(word);
            return newLabelText;
        }
    }

    /// <summary>
    /// 敏感字过滤
    /// </summary>
    public class KeywordsFilterClass
    {

        private static IOrderedEnumerable<string> _wordArray;

        public static IOrderedEnumerable<string> WordArray
        {
            get { return _wordArray; }
        }

        public static void Init()
        {
                 string url="Res/Xml/filter.txt";
                 ResManager.Instance.GetRes(url, (ResLoader data) =>
                 {
                     // On a load error or empty file, the earlier list, if any, is kept.
                     if (data.loadError || string.Empty == data.www.text)
                     {
                         return;
                     }
                     // Only "\r\n" separates entries and blank lines are dropped; sorting by
                     // length puts "abc" before "ab".
                     _wordArray = (data.www.text).Split(new string[] { "\r\n" },StringSplitOptions.RemoveEmptyEntries).OrderByDescending(p => p.Length);
                 });
        }
    }
}
