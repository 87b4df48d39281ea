/*
 * Pairs a model bone index with the inverse of its bind-pose matrix; the entry's position in the
 * list, not its index field, gives its slot in the shader palette.
 */
using System;
using Microsoft.Xna.Framework;

namespace GmLib.Graphics
{
    //-----------------------------------------------
    // スキンの骨データクラス
    //  ボディモデルの Tag に List<SkinAttachData> で入る
    //  リストの並びはシェーダーのボーンパレットの並び
    //-----------------------------------------------
    public class SkinAttachData
    {
        //-----------------------------------------------
        // メンバ宣言
        //-----------------------------------------------
        public int index;                   // モデルのボーン番号
        public Matrix inverseBindPose;      // バインドポーズの逆行列
    }
}
