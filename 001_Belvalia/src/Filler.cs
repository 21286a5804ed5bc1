/*
 * Fills unmarked cells of a flat grid in place with a value taken from the marks around them. Fill
 * runs a breadth-first search over points of two kinds, kept in edgeM and cellM, each touching
 * three map cells. A step between points crosses the boundary of two cells and is blocked only
 * when both cells carry the same nonzero mark. Each connected group of points gets one value, and
 * every unmarked cell finally copies the value of one of its points.
 */
using System.Collections.Generic;

namespace Belvalia
{
	/// <summary>
	/// 印の付いていないセルを、それを囲む印の値で塗るクラス。
	/// セルの角(エッジ)とセルを交互にたどり、異なる印で区切られない範囲を同じ値で塗る。
	/// </summary>
	class Filler
	{
		/// <summary>
		/// マップ幅
		/// </summary>
		private int width;
		/// <summary>
		/// マップ高さ
		/// </summary>
		private int height;
		/// <summary>
		/// マップの各セルの状態(参照元の実態)。0が何もない、それ以外が印付きのセル。
		/// </summary>
		private int[] marking;


		/// <summary>
		/// 探索で使う状態。zが0ならエッジ、1ならセル。
		/// </summary>
		private class State
		{
			public int z;
			public int x;
			public int y;
			public State(int _z, int _x, int _y)
			{
				this.z = _z;
				this.x = _x;
				this.y = _y;
			}
		}


		/// <summary>
		/// Cells off the grid read as unmarked, so the search can walk around the border.
		/// </summary>
		private int GetMarking(int x, int y)
		{
			if (x < 0 || x >= width || y < 0 || y >= height) { return 0; }
			return marking[y * width + x];
		}


		/// <summary>
		/// 印のないマスに色付けする
		/// </summary>
		public void Fill(int _width, int _height, int[] _marking)
		{
			width = _width;
			height = _height;
			marking = _marking;

			int widthM = width + 1;
			int heightM = height + 1;

			int[] edgeM = new int[widthM * heightM];
			int[] cellM = new int[widthM * heightM];

			LinkedList<State> queue = new LinkedList<State>();

			//-1で初期化する
			for (int y = 0; y < heightM; y++)
			{
				for (int x = 0; x < widthM; x++)
				{
					edgeM[y * widthM + x] = -1;
					cellM[y * widthM + x] = -1;
				}
			}

			//全てのセルを走査する
			for (int cellY = 0; cellY < heightM; cellY++)
			{
				for (int cellX = 0; cellX < widthM; cellX++)
				{
					if (edgeM[cellY * widthM + cellX] < 0)
					{
						// A new group takes the mark of the cell up and to the left of its first
						// point; the first point, (0, 0), reads off the grid as 0, so unmarked
						// cells joined to that outer group stay 0.
						int setValue = GetMarking(cellX - 1, cellY - 1);
						queue.AddLast(new State(0, cellX, cellY));
						while (queue.Count > 0)
						{
							//1つ目のstateをとる
							State state = queue.First.Value;
							queue.RemoveFirst();

							//範囲チェック
							if (state.x < 0 || state.x >= widthM || state.y < 0 || state.y >= heightM) { continue; }

							if (state.z == 0)//エッジで
							{
								// The -1 check records each point only once, so every point is
								// visited at most once and the search ends.
								if (edgeM[state.y * widthM + state.x] < 0)
								{
									edgeM[state.y * widthM + state.x] = setValue;
									// Each of the three steps is allowed unless the two cells it
									// passes between share the same nonzero mark.
									if (GetMarking(state.x - 1, state.y - 1) == 0 || GetMarking(state.x - 1, state.y - 1) != GetMarking(state.x, state.y - 1))
									{
										queue.AddLast(new State(1, state.x, state.y - 1));
									}
									if (GetMarking(state.x - 1, state.y - 1) == 0 || GetMarking(state.x - 1, state.y - 1) != GetMarking(state.x, state.y))
									{
										queue.AddLast(new State(1, state.x, state.y));
									}
									if (GetMarking(state.x, state.y - 1) == 0 || GetMarking(state.x, state.y - 1) != GetMarking(state.x, state.y))
									{
										queue.AddLast(new State(1, state.x + 1, state.y));
									}
								}
							}
							else//セルで
							{
								if (cellM[state.y * widthM + state.x] < 0)
								{
									cellM[state.y * widthM + state.x] = setValue;
									if (GetMarking(state.x - 1, state.y - 1) == 0 || GetMarking(state.x - 1, state.y - 1) != GetMarking(state.x - 1, state.y))
									{
										queue.AddLast(new State(0, state.x - 1, state.y));
									}
									if (GetMarking(state.x - 1, state.y - 1) == 0 || GetMarking(state.x - 1, state.y - 1) != GetMarking(state.x, state.y))
									{
										queue.AddLast(new State(0, state.x, state.y));
									}
									if (GetMarking(state.x - 1, state.y) == 0 || GetMarking(state.x - 1, state.y) != GetMarking(state.x, state.y))
									{
										queue.AddLast(new State(0, state.x, state.y + 1));
									}
								}
							}
						}
					}
				}
			}

			//適用する
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Only cells with no mark are written, so existing marks in the caller's array
					// stay and the fill lands in that same array.
					if (marking[y * width + x] == 0)
					{
						marking[y * width + x] = edgeM[y * widthM + x];
					}
				}
			}
		}
	}
}
