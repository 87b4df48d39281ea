/*
 * Keeps one field panel model, placed 35 units below the origin, and a table of nine textures, one
 * for each field element, loaded through the content manager in Initialize. Update and Draw pass
 * straight through to the panel model. Change hands the panel the texture for one element as its
 * next texture. Initialize must run before the other methods, since it creates both the panel and
 * the table; Destroy disposes the textures and drops the table but keeps the panel.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using AlmeRia.Scene.PlayGame;
using AlmeRia.Utility.Model3D;


namespace AlmeRia.Scene.ModelCheck
{
    class CheckField : IGameObject
    {
        public FieldPanelModel PanelModel;
        public Dictionary<FIELDELEMENT, Texture2D> TexField;

        //初期化処理
        public  bool Initialize(GameObjectInitParam param)
        {
            PanelModel = new FieldPanelModel();
            PanelModel.Pos = new Vector3(0.0f, -35.0f, 0.0f);

            // The capacity of 9 matches the nine Add calls below. A fresh dictionary is built on
            // each Initialize, so calling it again does not hit duplicate-key errors from Add.
            TexField = new Dictionary<FIELDELEMENT, Texture2D>(9);
            TexField.Add(FIELDELEMENT.NONE, param.Content.Load<Texture2D>("Model/Field/panel_siro"));
            TexField.Add(FIELDELEMENT.WOOD1, param.Content.Load<Texture2D>("Model/Field/panel_mori"));
            TexField.Add(FIELDELEMENT.WOOD2, param.Content.Load<Texture2D>("Model/Field/panel_mori_2"));
            TexField.Add(FIELDELEMENT.FIRE1, param.Content.Load<Texture2D>("Model/Field/panel_are"));
            TexField.Add(FIELDELEMENT.FIRE2, param.Content.Load<Texture2D>("Model/Field/panel_areti__2"));
            TexField.Add(FIELDELEMENT.WATER1, param.Content.Load<Texture2D>("Model/Field/panel_yuki"));
            TexField.Add(FIELDELEMENT.WATER2, param.Content.Load<Texture2D>("Model/Field/panel_yuki_2"));
            TexField.Add(FIELDELEMENT.EARTH1, param.Content.Load<Texture2D>("Model/Field/panel_hei"));
            TexField.Add(FIELDELEMENT.EARTH2, param.Content.Load<Texture2D>("Model/Field/panel_heigen__2"));

            return true;
        }
        //破棄
        public  void Destroy()
        {
            if (TexField != null)
            {
                foreach (KeyValuePair<FIELDELEMENT, Texture2D> item in TexField)
                {
                    // Each texture is disposed before the table is cleared, so no entry is left
                    // holding a disposed texture.
                    item.Value.Dispose();
                }
                TexField.Clear();
            }
            TexField = null;
        }
        //更新
        public  bool Update(GameTime gametime)
        {
            PanelModel.Update(gametime);

            return true;
        }
        //描画
        public  void Draw(ModelCamera camera)
        {
            PanelModel.Draw(camera);
        }
        //変更
        public void Change(FIELDELEMENT key)
        {
            // The indexer throws KeyNotFoundException for an element that is not one of the nine
            // keys, and this line fails with a null reference once Destroy has run.
            PanelModel.ChangeNextTexture(key, TexField[key]);
        }
    }
}
