/*
 * Stores key-to-display-string pairs in one replaceable dictionary and looks strings up by key.
 */
using System;
using System.Collections.Generic;

namespace Hound.Text
{
    /// <summary>
    /// キーから表示する文字列を引く辞書です。
    /// ContentManager.Load で読み込みます。
    /// </summary>
    public class LocalizedTextDictionary
    {
        /// <summary>キーと文字列の組</summary>
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>キーと文字列の組を取得、設定します</summary>
        public Dictionary<string, string> Texts
        {
            get { return texts; }
            set { texts = value; }
        }

        /// <summary>キーに対応する文字列を取得します</summary>
        public string this[string key]
        {
            // A key that is not present throws KeyNotFoundException from Dictionary, and a null
            // key throws ArgumentNullException.
            get { return texts[key]; }
        }
    }
}
