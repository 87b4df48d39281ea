/*
 * Holds the game-wide shared objects in static fields and creates each of the four once.
 * Initialize builds an object only while its field is still null, so calling it again keeps the
 * existing instances.
 */
using AlmeRia.Scene.PlayGame;
using AlmeRia.Scene.Result;
using AlmeRia.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeRia
{
    //==========================================================
    //
    //GameDataクラスの定義（Define GameData class）
    //
    //==========================================================
    internal class GameData
    {
        //Variables
        public static DataList      DataList;
        public static ResultData    ResultData;
        public static ResultEvaluate ResultEvaluate;
        public static FontObjectResource FontObjectResource;

        //----------------------------------------------------------
        //［ 機能 ］初期化する
        //［ 引数 ］game:ゲーム
        //          device:グラフィックデバイス
        //［ 返値 ］なし
        //----------------------------------------------------------
        public static void Initialize( Game game, GraphicsDevice device )
        {
            if( DataList == null )
            {
                DataList = new DataList();
                // DataList is initialized with the game and the device as soon as it is created,
                // and the font resource loads through the game at creation, so both are ready once
                // Initialize returns.
                DataList.Initialize( game, device );
            }
            if( ResultData == null )
            {
                ResultData = new ResultData();
            }
            if( ResultEvaluate == null )
            {
                ResultEvaluate = new ResultEvaluate();
            }
            if( FontObjectResource == null )
            {
                FontObjectResource = new FontObjectResource();
                FontObjectResource.Load( game );
            }
        }
    }
}
