/*
 * Defines the kinds of objects placed on the map, the kinds of field objects with extra names for
 * some of them, and a struct that holds a field object's kind, element and 2D position.
 */
using Microsoft.Xna.Framework;
using AlmeRia.Utility;
using AlmeRia.Scene;
using AlmeRia.Utility.Component;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// オブジェクト種類
    /// </summary>
    public enum GAMEMAPOBJECTTYPE
    {
        MISUMI = 0,     // ミスミ
        SUFIA,          // スフィア
        TETORA,         // テトラ
        TRAP,           // プレイヤーの設置した罠

        PLAYER,         // プレイヤー：マップに配置されるプレイヤー

        /// <summary>
        /// NUM equals the count of the five members before it (MISUMI 0 to PLAYER 4), so it can
        /// size per-kind arrays or bound loops.
        /// </summary>
        NUM
    }

    /// <summary>
    /// フィールドオブジェクト種類
    /// </summary>
    public enum FLDOBJTYPE
    {
        バケツ = 0,
        ローソク,
        結晶,
        水晶,
        フルーツ,
        花,
        骨,
        ホタル,
        間欠泉,
        風車,
        池,
        イソギンチャク,
        岩,
        針葉樹,
        かまくら,
        枯れ木,
        火山,
        木箱,
        気球,
        キノコ,
        鯉のぼり,
        鉱石,
        ランプ,
        小さい植物,
        湧き水,
        沼,
        オアシス,
        モザイペンギン,
        ピラミッド,
        モザイらくだ,
        リース,
        サボテン,
        祭壇,
        珊瑚,
        石像,
        モザイ鹿,
        モザイ四角,
        透明水槽,
        太陽,
        たき火,
        灯台,
        蔦,
        氷柱,
        壺,
        積み石,
        浮島,
        モザイうさぎ,
        雪だるま,
        氷１,
        氷２,
        無効,

        // 敵の捕獲で残るオブジェクトの別名（モデルを持つ種類に割り当て）
        炎地 = たき火,
        炎 = 火山,
        水 = 湧き水,
        水地 = 池,
        蒸気 = 間欠泉,
        泥地 = 沼,
        湖 = オアシス,
        森林 = 小さい植物,
        木 = 針葉樹,
        枯木 = 枯れ木,
        焦木 = 枯れ木,
        湿木 = キノコ,
        土 = 積み石,
        地 = 鉱石,
        山 = 岩,
        大テトラ_炎魔法_木 = 石像,
        大テトラ__木 = 石像,
        大テトラ__無 = 石像,
        大テトラ_水_木 = 石像,
        大テトラ_水_木炎 = 石像,
        大テトラ_草 = 石像,
        大テトラ_木と草 = 石像,
        大テトラ_木と炎魔法 = 石像,
        大テトラ_水魔法_木 = 石像,
        大テトラ_土と草 = 石像,
        大テトラ_土 = 石像,
        移動_木 = 浮島,
        移動_超 = 浮島,
        移動_超_木 = 浮島,
        移動_木炎 = 浮島,
    }

    /// <summary>
    /// オブジェクト出現情報
    /// </summary>
    struct FldObjPackage
    {
        /// <summary>
        /// Because バケツ is zero, a default FldObjPackage has type バケツ, not 無効.
        /// </summary>
        public FLDOBJTYPE type;
        public ELEMENT elem;
        public Vector2 pos;
    }
}
