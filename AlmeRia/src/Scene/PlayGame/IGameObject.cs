using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// オブジェクト基底
    /// </summary>
    interface IGameObject
    {
        /// <summary>
        /// 初期化メソッド
        /// </summary>
        /// <param name="param">パラメータデータ</param>
        /// <returns>初期化結果</returns>
        bool Initialize(GameObjectInitParam param);

        /// <summary>
        /// メモリ解放メソッド
        /// </summary>
        void Destroy();

        /// <summary>
        /// 更新メソッド
        /// </summary>
        /// <param name="gametime">ゲーム時間</param>
        /// <returns>更新処理の結果</returns>
        bool Update(GameTime gametime);

        /// <summary>
        /// 描画メソッド
        /// </summary>
        /// <param name="camera">描画カメラ</param>
        void Draw(ModelCamera camera);
    }

}
