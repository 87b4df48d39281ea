/*
 * Manages the objects placed on an event field. It keeps a registry of model keys whose Model
 * values stay null until loaded, and a list of placed instances that each animate, draw and
 * collide on their own. Initialize registers every key from DataList.FldObjInitList, and SetObject
 * (directly or through ReadPackage) resolves a key, loads its model if needed, sizes it from the
 * scale tables and appends an instance. Update moves each instance from a grow-in appearance into
 * a type-specific idle motion, and Draw renders those inside the camera frustum, some with custom
 * lighting or culling. Models load on at most one background thread at a time, which Destroy,
 * SetObject and ModelLoadStart join before relying on its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Threading;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;
using AlmeRia.Utility.Terrain3D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace AlmeRia.Scene.PlayGame
{
    // フィールドに配置するオブジェクトモデルを定義
    public struct FldObjData
    {
        /// <summary>
        /// type and elem together form the dictionary key; the struct uses default value equality,
        /// so two keys match only when both fields are equal.
        /// </summary>
        public FLDOBJTYPE type;
        public ELEMENT elem;

        public FldObjData(FLDOBJTYPE type, ELEMENT elem)
        {
            this.type = type;
            this.elem = elem;
        }

        // データ生成
        static public FldObjData Create(Dictionary<FldObjData, Model> list, FLDOBJTYPE type, ELEMENT elem)
        {
            // Tries the exact pair first, then retries with ELEMENT.NONE as a type-wide default,
            // and throws when that is missing too. Example: a type registered only with
            // ELEMENT.NONE, asked for with another element, returns the NONE key, so callers must
            // index with the returned key rather than their own pair.
            FldObjData data = new FldObjData(type, elem);
            if (!list.ContainsKey(data))
            {
                data.elem = ELEMENT.NONE;  // 属性情報なしで再検索
                if (!list.ContainsKey(data)) { throw new Exception("illegal fldobj arg"); }
            }
            return data;
        }
    }


    // イベントフィールドに配置する物体情報
    class FieldObject : IGameObject
    {
        // 固有クラス
        class FldObjMdl
        {
            public BasicModel model;
            public Collision collision;
            public FLDOBJTYPE type;
            public ELEMENT elem;
            /// <summary>
            /// Target scale, read from the model before Init zeroes it; CommonAppear grows the
            /// model toward this value times SCALECORRECT.
            /// </summary>
            public float mdlscale;
            /// <summary>
            /// phase is 0 while the object grows in and 1 once idle. timer counts updates within
            /// the current phase and is shared by CommonAppear, Sway and Hotal, so it is reset to 0
            /// on the phase switch.
            /// </summary>
            public int phase;
            public int timer;
            /// <summary>
            /// SCALECORRECT multiplies both the final model scale and the collision radius;
            /// PROCCNTMAX is the length of the appearance in updates, kept as a float so timer /
            /// PROCCNTMAX divides without truncation.
            /// </summary>
            readonly float SCALECORRECT = 3.0f;
            readonly float PROCCNTMAX = 20;

            // 初期化
            public void Init(BasicModel mdl, Vector2 pos, FLDOBJTYPE type, ELEMENT elem, float colscale)
            {
                // Model and sphere both start at the given position with height 0.
                model = mdl;
                collision = new Collision(new BoundingSphere());
                model.Pos = Util3D.CnvVector3(pos, 0.0f);
                collision.Center = Util3D.CnvVector3(pos, 0.0f);
                // mdlscale must be captured here, before the next line zeroes the scale so the
                // object starts invisible.
                mdlscale = model.Scale.X;
                model.Scale = Vector3.Zero;
                collision.Radius = colscale;
                this.type = type;
                this.elem = elem;
                phase = 0;
                timer = 0;

                // Example: the default colscale of 30 from SetObject gives a radius of 90. The
                // centre is never moved after this, so the sphere stays at height 0 while the
                // model rises and sways.
                collision.Radius *= SCALECORRECT;
                model.Optimize();
            }

            // 削除
            public void Delete()
            {
                // The instance cannot be updated or drawn after this, since both methods
                // dereference these fields.
                collision = null;
                model.Destroy();
                model = null;
            }

            // 更新処理
            public void Update(GameTime gametime)
            {
                // Phase 0 runs the appearance until CommonAppear reports it is finished, then
                // resets timer so the idle motion starts from 0. In phase 1 only the listed types
                // move; the others stay still and their timer stops counting.
                switch (phase)
                {
                    // 上昇
                    case 0:
                        {
                            if (CommonAppear(gametime))
                            {
                                phase = 1;
                                timer = 0;
                            }
                            model.Optimize();
                        }
                        break;

                    // アイドル
                    case 1:
                        {
                            // それぞれの処理
                            switch (type)
                            {
                                case FLDOBJTYPE.気球:
                                    // Arguments are rise updates, rise per update, sway speed and
                                    // sway amplitude. The balloon rises 1.0 per update for the
                                    // first 61 idle updates, then bobs 15 either side of height
                                    // 60.
                                    Sway(gametime, 60, 1.0f, 0.05f, 15.0f);
                                    model.Optimize();
                                    break;

                                case FLDOBJTYPE.ホタル:
                                    Sway(gametime, 45, 0.5f, 0.05f, 10.0f);
                                    // Hotal reads the timer after Sway has advanced it and does
                                    // not advance it itself.
                                    Hotal(gametime);
                                    model.Optimize();
                                    break;

                                case FLDOBJTYPE.リース:
                                case FLDOBJTYPE.透明水槽:
                                    Sway(gametime, 70, 0.9f, 0.03f, 20.0f);
                                    model.Optimize();
                                    break;

                                case FLDOBJTYPE.浮島:
                                    Sway(gametime, 120, 0.6f, 0.02f, 30.0f);
                                    model.Optimize();
                                    break;

                                default:
                                    // 特に変化なし
                                    break;
                            }
                        }
                        break;
                }

                // model.Update runs in both phases, including for types with no idle motion.
                model.Update(gametime);
            }

            // 描画処理
            public void Draw(ModelCamera camera)
            {
                // 視錐台と交差したものだけ描画
                if (collision.Intersects(camera.Frustum))
                {
                    // それぞれの処理
                    switch (type)
                    {
                        // These four types use their own draw paths for per-mesh rotation,
                        // camera-relative lights or culling; every other type goes through the
                        // model's own Draw.
                        case FLDOBJTYPE.水晶:
                            CrystalBall(camera);
                            break;

                        case FLDOBJTYPE.透明水槽:
                            Suikyuu(camera);
                            break;

                        case FLDOBJTYPE.湧き水:
                            Wakimizu(camera);
                            break;

                        case FLDOBJTYPE.オアシス:
                            Oasis(camera);
                            break;

                        default:
                            model.Draw(camera);
                            break;
                    }
                }
            }

            // 出現
            bool CommonAppear(GameTime gametime)
            {
                // 処理カウンタが上限値
                if (timer > PROCCNTMAX) { return true; }

                // Example for a model starting at height 0: timer values 0 to 9 add 4.0 down to
                // 0.4 (22 in total), and values 11 to 20 subtract the same amounts. The model
                // therefore peaks at 22 and returns to 0, while its scale climbs linearly to
                // mdlscale times 3. The call after timer reaches 21 returns true.
                if (timer <= PROCCNTMAX)
                {
                    // 出現
                    float time = timer / PROCCNTMAX;
                    time = MathHelper.Clamp(time, 0.0f, 1.0f);

                    // 上昇
                    float posY = model.Pos.Y + (PROCCNTMAX / 2 - timer) * 0.4f;
                    // Height is clamped at 0 so the descent never puts the model below the field.
                    posY = Math.Max(posY, 0.0f);
                    model.Pos = new Vector3(model.Pos.X, posY, model.Pos.Z);

                    // 拡大
                    float scale = MathHelper.Lerp(0.0f, mdlscale * SCALECORRECT, time);
                    model.Scale = new Vector3(scale);

                    timer++;
                }

                return false;
            }

            // 揺れ
            bool Sway(GameTime gametime, int upcnt, float upval,float swyspd,float swyval)
            {
                // For the first upcnt+1 updates the height rises by upval each time. After that it
                // is set absolutely to upcnt*upval plus a sine of amplitude swyval, so one full
                // sway takes 2π/swyspd updates, about 126 for the balloon's 0.05.
                if(timer <= upcnt){
                    model.Pos = new Vector3(model.Pos.X, model.Pos.Y + upval, model.Pos.Z);
                }
                else
                {
                    float val = timer - upcnt;
                    val *= swyspd;
                    float posY = (float)(upcnt * upval + Math.Sin(val) * swyval);
                    model.Pos = new Vector3(model.Pos.X, posY, model.Pos.Z);
                }
                    
                timer++;

                return false;
            }

            // ホタル明滅
            bool Hotal(GameTime gametime)
            {
                // Alpha pulses between 0.25 and 0.75 as |sin(timer*0.03)|/2 varies. Yaw grows each
                // update by 0.007 plus at most 1/150, so the model always turns in the same
                // direction at a gently varying speed.
                float time = timer * 0.03f;
                float alpha = (float)(Math.Sin(time) / 2);
                model.Alpha = 0.25f + Math.Abs(alpha);

                // 回転
                float rotY = (float)(Math.Cos(time) / 3);
                rotY = model.Rotation.Y + (0.007f + Math.Abs(rotY) / 50);
                model.Rotation = new Vector3(0.0f, rotY, 0.0f);

                return false;
            }

            // 透明水槽
            void Suikyuu(ModelCamera camera)
            {
                // 角度
                Vector3 dir = camera.Pos - model.Pos;
                // Yaw from the model toward the camera in the XZ plane, recomputed every draw so
                // the tank keeps facing the viewer.
                float ang = (float)Math.Atan2(dir.X, dir.Z);
                model.Rotation = new Vector3(0.0f, ang, 0.0f);
                // ライト
                float tmpSideX = (float)Math.Sin(ang - MathHelper.PiOver4) * 1.414213538169861f;
                float tmpSideZ = (float)Math.Cos(ang - MathHelper.PiOver4) * 1.414213538169861f;
                Vector3 side0 = new Vector3(-tmpSideX, -1, -tmpSideZ);
                Vector3 side1 = new Vector3(tmpSideX, -1, tmpSideZ);
                side0.Normalize();
                side1.Normalize();
                model.SetLightDirection(side0, side1);

                model.Optimize();
                // 描画
                model.Draw(camera);
            }

            // 水晶玉
            void CrystalBall(ModelCamera camera)
            {
                // 角度
                Vector3 dir = camera.Pos - model.Pos;
                float ang = (float)Math.Atan2(dir.X, dir.Z);
                // ライト
                float tmpSideX = (float)Math.Sin(ang - MathHelper.PiOver4) * 1.414213538169861f;
                float tmpSideZ = (float)Math.Cos(ang - MathHelper.PiOver4) * 1.414213538169861f;
                Vector3 side0 = new Vector3(-tmpSideX, -1, -tmpSideZ);
                Vector3 side1 = new Vector3(tmpSideX, -1, tmpSideZ);
                side0.Normalize();
                side1.Normalize();

                // The model is drawn mesh by mesh so that the mesh named crystal1 alone can turn
                // to face the camera; the other meshes keep the model's own yaw. The lights are
                // built the same way as in Suikyuu.
                if (model.Model != null && model.Visible)
                {
                    // Absolute bone transforms place each mesh relative to the model root; a
                    // mesh's final world matrix is its parent bone transform times the chosen
                    // model world.
                    Matrix[] transform = new Matrix[model.Model.Bones.Count];

                    model.Model.CopyAbsoluteBoneTransformsTo(transform);

                    // 結晶は回転しないワールド
                    Matrix modelWorld = Matrix.CreateRotationY(model.Rotation.Y)
                         * Matrix.CreateScale(model.Scale)
                         * Matrix.CreateTranslation(model.Pos);
                    // 結晶だけ回転するワールド行列
                    Matrix crystalModelWorld = Matrix.CreateRotationY(ang)
                         * Matrix.CreateScale(model.Scale)
                         * Matrix.CreateTranslation(model.Pos);

                    Matrix view = camera.View;
                    Matrix projection = camera.Projection;

                    foreach (ModelMesh mesh in model.Model.Meshes)
                    {
                        // メッシュ名で結晶かそれ以外か判別する
                        Matrix mdlWorld;
                        if (ModelUtil.GetMeshName(mesh) == "crystal1")
                        {
                            // もしメッシュ名がcrystal1ならば、結晶が回転するワールド行列をかける
                            mdlWorld = transform[mesh.ParentBone.Index] * crystalModelWorld;
                        }
                        else
                        {
                            // 結晶が回転しないワールド行列をかける
                            mdlWorld = transform[mesh.ParentBone.Index] * modelWorld;
                        }

                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            // Default lighting is enabled on each draw, then its first two
                            // directions are replaced with the camera-relative pair.
                            effect.EnableDefaultLighting();

                            // ライト
                            effect.DirectionalLight0.Direction = side0;
                            effect.DirectionalLight1.Direction = side1;

                            // ワールド
                            effect.World = mdlWorld;

                            // カメラ
                            effect.View = view;
                            effect.Projection = projection;
                        }

                        mesh.Draw();
                    }
                }
            }

            /// <summary>
            /// Turns culling off so back faces show, then sets counter-clockwise culling, which
            /// everything drawn afterwards uses.
            /// </summary>
            void Wakimizu(ModelCamera camera)
            {
                // カリングを無効にして両面を描画
                DataList.GraphicsDevice.RenderState.CullMode = CullMode.None;
                model.Draw(camera);
                // 差し込んだカリングを戻す
                DataList.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            }

            /// <summary>
            /// Follows the same bone-times-world path as CrystalBall, but without custom lights or
            /// a camera-facing mesh; only the mesh named oasis_3 is drawn with culling off.
            /// </summary>
            void Oasis(ModelCamera camera)
            {
                if (model.Model != null && model.Visible)
                {
                    Matrix[] transform = new Matrix[model.Model.Bones.Count];

                    model.Model.CopyAbsoluteBoneTransformsTo(transform);

                    // ワールド
                    Matrix modelWorld = Matrix.CreateRotationY(model.Rotation.Y)
                         * Matrix.CreateScale(model.Scale)
                         * Matrix.CreateTranslation(model.Pos);

                    foreach (ModelMesh mesh in model.Model.Meshes)
                    {
                        Matrix mdlWorld = transform[mesh.ParentBone.Index] * modelWorld;

                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.EnableDefaultLighting();

                            // ワールド
                            effect.World = mdlWorld;

                            // カメラ
                            effect.View = camera.View;
                            effect.Projection = camera.Projection;
                        }

                        if (ModelUtil.GetMeshName(mesh) == "oasis_3")
                        {
                            // 水面だけカリングを無効にして両面を描画
                            DataList.GraphicsDevice.RenderState.CullMode = CullMode.None;
                            mesh.Draw();
                            // 差し込んだカリングを戻す
                            DataList.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                        }
                        else
                        {
                            mesh.Draw();
                        }
                    }
                }
            }
        }


        private ContentManager                      m_ContentManager;   // コンテンツマネージャ
        private List<FldObjMdl>                     m_FieldObject;      // 配置物リスト
        /// <summary>
        /// Maps each registered key to its Model. Every key starts with null, so a null value means
        /// the model is not loaded yet.
        /// </summary>
        private Dictionary<FldObjData, Model>       m_ObjDataList;      // モデルデータリスト

        /// <summary>
        /// Hardware thread index passed to SetProcessorAffinity for the loader thread.
        /// </summary>
        private readonly int    THREAD_NO = 5;
        /// <summary>
        /// At most one background load runs at a time. m_LoadData is the key that thread reads, so
        /// callers join it before reassigning the field.
        /// </summary>
        private Thread          m_LoadThread;
        private FldObjData      m_LoadData;

        // 初期化
        public bool Initialize(GameObjectInitParam param)
        {
            m_ContentManager = param.Content;
            m_FieldObject = new List<FldObjMdl>();
            // Registers every key from the init table with a null model. Dictionary.Add throws if
            // the table lists the same key twice, and ListEntry throws if the content manager is
            // null.
            m_ObjDataList = new Dictionary<FldObjData, Model>(DataList.FldObjInitList.Length);

            m_LoadThread = null;

            // 配置物リストアップ
            for (int i = 0; i < DataList.FldObjInitList.Length; i++)
            {
                ListEntry(DataList.FldObjInitList[i].data, DataList.FldObjInitList[i].path);
            }

            return true;
        }

        // 削除
        public void Destroy()
        {
            // The loader writes into m_ObjDataList, which is cleared and nulled next, so it is
            // joined first.
            if (m_LoadThread != null) m_LoadThread.Join();

            m_ObjDataList.Clear();
            m_ObjDataList = null;

            // Each instance is deleted individually so every model's Destroy runs before the list
            // is dropped.
            for (int i = 0; i < m_FieldObject.Count; i++)
            {
                m_FieldObject[i].Delete();
                m_FieldObject[i] = null;
            }
            m_FieldObject.Clear();
            m_FieldObject = null;

            m_ContentManager = null;
        }

        // 更新
        public bool Update(GameTime gametime)
        {
            // 配置物更新処理
            foreach (FldObjMdl obj in m_FieldObject)
            {
                obj.Update(gametime);
            }

            return true;
        }

        // 描画
        public void Draw(ModelCamera camera)
        {
            foreach (FldObjMdl obj in m_FieldObject)
            {
                obj.Draw(camera);
            }
        }

        public void Draw(ModelCamera camera, ModelLayer layer)
        {
            Vector2 pos;

            foreach (FldObjMdl obj in m_FieldObject)
            {
                // Rather than drawing here, passes each object's Draw method to the layer together
                // with its X/Z position.
                pos = new Vector2(obj.model.Pos.X, obj.model.Pos.Z);
                layer.Entry(pos, obj.Draw);
            }
        }

        // 配置物数設定
        public void SetCapacity(int capa)
        {
            // Capacity doubles as the placement limit checked by SetObject. A new list has
            // capacity 0, so no object is placed until this has been called. List<T> throws if
            // capa is below the current count.
            m_FieldObject.Capacity = capa;
        }

        // 配置物配置
        public void SetObject(FLDOBJTYPE type, ELEMENT elem, Vector2 pos)
        {
            if (m_FieldObject.Count + 1 > m_FieldObject.Capacity) { return; }

            BasicModel model = new BasicModel();
            FldObjData data = FldObjData.Create(m_ObjDataList, type, elem);

            // Waiting for any pending load lets the null check below see its result. If the model
            // is still missing, it is loaded on the loader thread and joined, so this call blocks
            // until loading has finished.
            if (m_LoadThread != null) m_LoadThread.Join();

            if (m_ObjDataList[data] == null)
            {
                ModelLoadStart(type, elem);
                if (m_LoadThread != null) m_LoadThread.Join();
            }

            model.Initialize(m_ObjDataList[data]);

            // When no model resulted, nothing is placed.
            if (model.Model != null)
            {
                int i = 0;
                // モデルサイズ設定
                for (i = 0; i < DataList.FldObjModelScaleList.Length; i++)
                {
                    if (DataList.FldObjModelScaleList[i].type == data.type)
                    {
                        model.Scale = new Vector3(DataList.FldObjModelScaleList[i].scale);
                        break;
                    }
                }

                // 当たりサイズ設定
                float col = 30.0f;
                for (i = 0; i < DataList.FldObjCollisionScaleList.Length; i++)
                {
                    if (DataList.FldObjCollisionScaleList[i].type == data.type)
                    {
                        col = DataList.FldObjCollisionScaleList[i].scale;
                        break;
                    }
                }

                // 明滅オブジェクトは半透過にしておく
                switch (data.type)
                {
                    case FLDOBJTYPE.ホタル:
                        model.EnableAlpha(true);
                        // Starts at 0.25, the lowest alpha Hotal produces.
                        model.Alpha = 0.25f;
                        break;

                    // 泉系列は光の影響を受けないようにする
                    case FLDOBJTYPE.間欠泉:
                    case FLDOBJTYPE.池:
                    case FLDOBJTYPE.湧き水:
                    case FLDOBJTYPE.沼:
                    case FLDOBJTYPE.たき火:
                        model.EnableLight(false);
                        break;

                    case FLDOBJTYPE.風車:
                        break;
                }

                // リストへの配置
                FldObjMdl mdl = new FldObjMdl();
                // Passes the requested type and elem rather than data.elem, so an object placed
                // through the ELEMENT.NONE fallback still records its original element for
                // WritePackage.
                mdl.Init(model, pos, type, elem, col);
                m_FieldObject.Add(mdl);
            }
        }

        // 読み込みリストへの登録
        void ListEntry(FldObjData data, string path)
        {
            if (m_ContentManager == null) { throw new Exception("content manager is null"); }
            m_ObjDataList.Add(data, null);
        }

        // 後でモデル読み込み
        public void ModelLoadStart(FLDOBJTYPE type, ELEMENT elem)
        {
            // Public so a model can be preloaded before SetObject; it does nothing when the model
            // is already loaded. Joining before assigning m_LoadData keeps a running loader from
            // reading a changed key.
            FldObjData data = FldObjData.Create(m_ObjDataList, type, elem);

            if (m_ObjDataList[data] == null)
            {
                if (m_LoadThread != null) m_LoadThread.Join();

                m_LoadData = data;
                m_LoadThread = new Thread(ModelLoadThread);
                m_LoadThread.Start();
            }
        }

        void ModelLoadThread()
        {
            int[] useProcessors = new int[] { THREAD_NO };
            m_LoadThread.SetProcessorAffinity(useProcessors);

            // Loads from the first init entry whose key equals m_LoadData and stores the result in
            // the shared dictionary from this thread. If no entry matches, the value stays null
            // and SetObject skips the object.
            for (int i = 0; i < DataList.FldObjInitList.Length; i++)
            {
                if (DataList.FldObjInitList[i].data.Equals(m_LoadData))
                {
                    m_ObjDataList[m_LoadData] = m_ContentManager.Load<Model>(DataList.FldObjInitList[i].path);
                    break;
                }
            }
        }

        // 初期化
        public void ResetObject()
        {
            // Empties the list without calling Delete on the instances, unlike Destroy. Loaded
            // models stay in m_ObjDataList for reuse.
            m_FieldObject.Clear();
        }

        // モデル最適化
        public void Optimize()
        {
            foreach (FldObjMdl obj in m_FieldObject)
            {
                obj.model.Optimize();
            }
        }

        public float GetScale()
        {
            // Reports the X scale of the first object only, or 1.0 when nothing is placed. While
            // that object is still appearing, this is its growing value.
            foreach (FldObjMdl obj in m_FieldObject)
            {
                return obj.model.Scale.X;
            }
            return 1.0f;
        }

        public void SetScale(float scale)
        {
            // Applies to every object, but CommonAppear overwrites Scale on each update while an
            // object is still in phase 0.
            foreach (var obj in m_FieldObject)
            {
                obj.model.Scale = new Vector3(scale);
            }
        }

        public float GetColScale()
        {
            // Radius of the first object only, which already includes Init's factor of 3; returns
            // 1.0 when nothing is placed.
            foreach (FldObjMdl obj in m_FieldObject)
            {
                return obj.collision.Radius;
            }
            return 1.0f;
        }

        public void SetColScale(float scale)
        {
            // Sets the radius of every object directly, without the SCALECORRECT factor that Init
            // applies.
            foreach (var obj in m_FieldObject)
            {
                obj.collision.Radius = scale;
            }
        }

        public Matrix GetColTransform()
        {
            // Matrix that maps a unit sphere onto the first object's collision sphere; returns
            // identity when nothing is placed.
            foreach (FldObjMdl obj in m_FieldObject)
            {
                return Matrix.CreateScale(obj.collision.Radius) * Matrix.CreateTranslation(obj.collision.Center);
            }
            return Matrix.Identity;
        }

        // 当たり判定
        public float? CheckCollision(Ray ray)
        {
            return CheckCollision(ref ray);
        }

        public float? CheckCollision(ref Ray ray)
        {
            // Returns the smallest hit distance among all spheres, or null when the ray misses
            // every one. Example: hits at 50 and 20 return 20.
            float? dist = null;
            float? minDist = null;

            foreach (FldObjMdl obj in m_FieldObject)
            {
                dist = obj.collision.Intersects(ref ray);
                if (dist != null)
                {
                    if (minDist == null)
                    {
                        minDist = dist;
                    }
                    else if (dist < minDist)
                    {
                        minDist = dist;
                    }
                }
            }

            return minDist;
        }

        public void CheckCollision(List<Collision> collist)
        {
            // Clears the caller's list and refills it with the instances' own Collision objects,
            // so later radius changes show through it.
            collist.Clear();
            foreach (FldObjMdl obj in m_FieldObject)
            {
                collist.Add(obj.collision);
            }
        }

        public void CalcCollision(BaseGameChara chara, GameField field)
        {
            Vector2 objpos;
            Vector2 tocharavec;
            float dist;
            float len;
            Vector2 centre;
            Vector2 tocentre;

            foreach (FldObjMdl obj in m_FieldObject)
            {
                // Each overlapping object is resolved in turn by pushing the character out along
                // the line from that object's centre.
                if (obj.collision.Intersects(chara.Collision))
                {
                    objpos = Util3D.CnvVector2(obj.collision.Center);
                    tocharavec = chara.Pos - objpos;
                    // A character exactly on the centre has no push direction. It is first moved 1
                    // unit toward the world origin, or 1 unit along its facing angle if it is also
                    // at the origin.
                    if (tocharavec == Vector2.Zero)
                    {
                        tocentre = Vector2.Zero - chara.Pos;
                        if (tocentre == Vector2.Zero)
                        {
                            tocharavec.X = (float)Math.Sin(chara.Angle);
                            tocharavec.Y = (float)Math.Cos(chara.Angle);
                            chara.Pos = chara.Pos + tocharavec;
                        }
                        else
                        {
                            tocentre.Normalize();
                            chara.Pos = chara.Pos + tocentre;
                        }
                        tocharavec = chara.Pos - objpos;
                    }
                    dist = tocharavec.Length();
                    len = chara.Collision.Radius + obj.collision.Radius;
                    tocharavec.Normalize();
                    // Pushes the character out until the two circles just touch. Example: radii 10
                    // and 90 with centres 60 apart gives a push of 40.
                    chara.Pos = chara.Pos + tocharavec * ((len - dist) / 1.0f);

                    // 建物が外に出っ張っていた場合
                    if (obj.phase == 0 && field.IsOutofWorld(chara.Pos))
                    {
                        // 建物方向
                        centre = Vector2.Zero - objpos;
                        // Only for objects still appearing: if the push left the character outside
                        // the world, the next line places it exactly len from the object's centre,
                        // on the side facing the origin.
                        centre.Normalize();
                        // 半径+１動く(カメラに見えなくなる)
                        chara.Pos = objpos + centre * len;
                    }
                }
            }
        }


        // データの書き込み
        public void WritePackage(FldObjPackage[] pack)
        {
            // Throws before Initialize or after Destroy, when the content manager is null.
            if (m_ContentManager == null) { throw new Exception("content manager is null"); }

            int i, i_roop;
            i_roop = pack.Length;
            for (i = 0; i < i_roop; i++)
            {
                // Slots beyond the placed objects get FLDOBJTYPE.無効, ELEMENT.NULL and a zero
                // position so that ReadPackage skips them. Objects beyond pack.Length are not
                // saved.
                if (i < m_FieldObject.Count)
                {
                    pack[i].type = m_FieldObject[i].type;
                    pack[i].elem = m_FieldObject[i].elem;
                    pack[i].pos = Util3D.CnvVector2(m_FieldObject[i].model.Pos);
                }
                else
                {
                    pack[i].type = FLDOBJTYPE.無効;
                    pack[i].elem = ELEMENT.NULL;
                    pack[i].pos = Vector2.Zero;
                }
            }
        }

        // データの読み込み
        public void ReadPackage(FldObjPackage[] pack)
        {
            if (m_ContentManager == null) { throw new Exception("content manager is null"); }

            int i;
            for (i = 0; i < pack.Length; i++)
            {
                // Appends to the current list without clearing it, and SetObject still drops
                // entries once the capacity is reached.
                if (pack[i].type != FLDOBJTYPE.無効)
                {
                    FldObjData data = FldObjData.Create(m_ObjDataList, pack[i].type, pack[i].elem);
                    // Loads a missing model synchronously on the calling thread, so SetObject
                    // finds it present and starts no loader thread.
                    if (m_ObjDataList[data] == null)
                    {
                        for (int k = 0; k < DataList.FldObjInitList.Length; k++)
                        {
                            if (DataList.FldObjInitList[k].data.Equals(data))
                            {
                                m_ObjDataList[data] = m_ContentManager.Load<Model>(DataList.FldObjInitList[k].path);
                                break;
                            }
                        }
                    }
                    SetObject(pack[i].type, pack[i].elem, pack[i].pos);
                }
            }
        }
    }
}
