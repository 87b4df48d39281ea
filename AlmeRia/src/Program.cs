/*
 * Entry point that builds GameMain from the command-line arguments, runs it and disposes it when
 * Run returns, plus a logging helper for debug builds.
 */
using System.Diagnostics;

namespace AlmeRia
{
    //==========================================================
    //
    //プログラムクラスの定義（Define Program class）
    //
    //==========================================================
    internal static class Program
    {
        //----------------------------------------------------------
        //
        //［ 機能 ］デバッグ表示を行う
        //［ 引数 ］message:デバッグメッセージ
        //
        //----------------------------------------------------------
        [Conditional( "DEBUG" )]
        public static void WriteLine( string message )
        {
            // Because of the Conditional attribute, calls to WriteLine, including the evaluation
            // of their arguments, are removed from builds that do not define DEBUG.
            Debug.WriteLine( message );
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］メイン関数
        //［ 引数 ］args:引数のリスト
        //
        //----------------------------------------------------------
        static void Main( string[] args )
        {
            using( GameMain game = new GameMain( args ) )
            {
                game.Run();
            }
        }
    }
}
