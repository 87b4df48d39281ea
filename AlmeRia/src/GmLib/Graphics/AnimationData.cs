/*
 * Keeps an animated model's clips by name in one dictionary, which the constructor creates empty
 * so clips can be added at once; names are matched with the dictionary's default case-sensitive
 * string comparison.
 */
using System;
using System.Collections.Generic;

namespace GmLib.Graphics
{
    //-----------------------------------------------
    // アニメーションデータクラス
    //  アニメーションモデルの Tag に入る
    //-----------------------------------------------
    public class AnimationData
    {
        //-----------------------------------------------
        // プロパティ
        //-----------------------------------------------
        public Dictionary<String, AnimationClip> AnimationClips { get; set; }  // クリップ名とクリップ

        //-----------------------------------------------
        // コンストラクタ
        //-----------------------------------------------
        public AnimationData()
        {
            AnimationClips = new Dictionary<String, AnimationClip>();
        }
    }
}
