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
        /// <summary>
        /// NUM follows PLAYER and equals the count of object types, for sizing arrays indexed by
        /// this enum.
        /// </summary>
        MISUMI = 0,     // ミスミ
        SUFIA,          // スフィア
        TETORA,         // テトラ
        TRAP,           // プレイヤーの設置した罠

        PLAYER,         // プレイヤー：マップに配置されるプレイヤー

        NUM
    }

    /// <summary>
    /// フィールドオブジェクト種類
    /// </summary>
    public enum FLDOBJTYPE
    {
        /// <summary>
        /// The identifiers are Japanese names; values count from zero in this order, so inserting
        /// an entry shifts every later value.
        /// </summary>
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
        /// <summary>
        /// 無効 is last, so it equals the number of valid field object types.
        /// </summary>
        無効,
    }

    /// <summary>
    /// オブジェクト出現情報
    /// </summary>
    struct FldObjPackage
    {
        /// <summary>
        /// Each package holds a type, an element and a 2D map position for one field object to
        /// spawn.
        /// </summary>
        public FLDOBJTYPE type;
        public ELEMENT elem;
        public Vector2 pos;
    }
}
