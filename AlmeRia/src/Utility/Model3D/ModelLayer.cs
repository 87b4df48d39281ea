/*
 * Collects draw callbacks, each with a ground position, into a fixed number of preallocated slots
 * and calls them farthest from the camera first. Entry fills slots in order and throws when full.
 * Draw sorts the filled slots by squared distance from the camera in the X–Z plane, then calls
 * each callback. Reset empties every slot so the next frame can enter again.
 */
using System;
using Microsoft.Xna.Framework;

namespace AlmeRia.Utility.Model3D
{
	/// <summary>
	/// モデルのレイヤー
	/// </summary>
	class ModelLayer
	{
		/// <summary>
		/// 描画メソッド
		/// </summary>
		/// <param name="camera">カメラ</param>
		public delegate void DrawMethod(ModelCamera camera);

		private class DrawListData : IComparable
		{
			public float sort;
			public Vector2 position;
			public DrawMethod method;

			public int CompareTo(object obj)
			{
				// The comparison is inverted so Array.Sort puts larger distances first; squared
				// distances 9 and 4 put the 9 entry ahead.
				float n = this.sort - ((DrawListData)obj).sort;
				if(n>0) return -1;
				else if(n<0) return 1;
				else return 0;
			}
		}

		private DrawListData[] m_DrawList;
		private int m_DrawListIdx;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="capacity">レイヤーの容量</param>
		public ModelLayer(int capacity)
		{
			m_DrawList = new DrawListData[capacity];
			for(int i=0; i<m_DrawList.Length; i++)
			{
				m_DrawList[i] = new DrawListData();
			}
			Reset();
		}
		~ModelLayer()
		{
			Reset();
			for(int i=0; i<m_DrawList.Length; i++)
			{
				m_DrawList[i] = null;
			}
			m_DrawList = null;
		}
		/// <summary>
		/// リセット
		/// </summary>
		public void Reset()
		{
			for(int i=0; i<m_DrawList.Length; i++)
			{
				m_DrawList[i].sort = 0.0f;
				m_DrawList[i].position = Vector2.Zero;
				m_DrawList[i].method = null;
			}
			m_DrawListIdx = 0;
		}
		/// <summary>
		/// 登録
		/// </summary>
		/// <param name="pos">位置</param>
		/// <param name="method">描画メソッド</param>
		public void Entry(Vector2 pos, DrawMethod method)
		{
			if(m_DrawListIdx == m_DrawList.Length)
			{
				throw new Exception("capacity over : modellayer");
			}

			m_DrawList[m_DrawListIdx].position = pos;
			m_DrawList[m_DrawListIdx].method = method;
			m_DrawListIdx++;
		}
		/// <summary>
		/// 描画
		/// </summary>
		public void Draw(ModelCamera camera)
		{
			Sort(camera);

			for(int i=0; i<m_DrawList.Length; i++)
			{
				if(m_DrawList[i].method == null)
				{
					continue;
				}
				m_DrawList[i].method(camera);
			}
		}
		/// <summary>
		/// ソート
		/// </summary>
		private void Sort(ModelCamera camera)
		{
			// Entry positions are compared with the camera's X and Z, so callers must pass (x, z)
			// world coordinates.
			Vector2 campos = new Vector2(camera.Pos.X, camera.Pos.Z);
			Vector2 d = Vector2.Zero;
			for(int i=0; i<m_DrawList.Length; i++)
			{
				if(m_DrawList[i].method == null)
				{
					continue;
				}
				d = campos - m_DrawList[i].position;
				m_DrawList[i].sort = d.LengthSquared();
			}
			// Only the entered slots are sorted. Squared length keeps the same order as true
			// distance without a square root.
			Array.Sort<DrawListData>(m_DrawList, 0, m_DrawListIdx);
		}
	}
}
