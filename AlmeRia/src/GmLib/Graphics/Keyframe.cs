/*
 * Plain data for one key: which bone, at what offset into the clip, and its local matrix;
 * AnimationClip sorts, groups and blends keys by Bone and Time.
 */
using System;
using Microsoft.Xna.Framework;

namespace GmLib.Graphics
{
    //-----------------------------------------------
    // キーフレームクラス
    //  あるボーンの、ある時間での姿勢(ボーンローカル)
    //-----------------------------------------------
    public class Keyframe
    {
        //-----------------------------------------------
        // プロパティ
        //-----------------------------------------------
        public int Bone { get; set; }               // ボーン番号
        public TimeSpan Time { get; set; }          // クリップ先頭からの時間
        public Matrix Transform { get; set; }       // ボーンのローカル行列
    }
}
