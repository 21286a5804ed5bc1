/*
 * Builds a hexagonal board stored row-major in a square grid of side 2*sideLength-1. In this grid
 * a cell's six neighbours are ±1, ±width and ±(1+width). The constructor writes each piece value
 * to six cells, one per rotation step around the center, and writes the last value to the center.
 */
namespace Belvalia.Extension {
    public class HexagonalMap : Map {
        public HexagonalMap(int sideLength, int[] pieceOfCells) {
            width = sideLength * 2 - 1;
            height = sideLength * 2 - 1;
            int radius = sideLength;
            int w = width;
            int h = height;
            cells = new int[w * h];
            int numberOfPieces = 0;
            // Example with sideLength 2 and width 3: the single pass (i=0, j=0) writes the first
            // piece to cells 0, 1, 5, 8, 7 and 3, and center 4 gets the second. Cells 2 and 6 stay
            // 0. pieceOfCells needs sideLength*(sideLength-1)/2+1 entries.
            for (int i = 0; i < radius - 1; i++) {
                for (int j = 0; j < radius - 1 - i; j++) {
                    cells[i * (1 + w) + j                  ] = pieceOfCells[numberOfPieces];
                    cells[(radius-1) + i * w + j * (1 + w) ] = pieceOfCells[numberOfPieces];
                    cells[(w - 1) + (radius-1) * w - i + j * w ] = pieceOfCells[numberOfPieces];
                    cells[(w - 1) + w * (w - 1) - i * (1 + w) - j] = pieceOfCells[numberOfPieces];
                    cells[(radius-1) + w * (w - 1) - i * w - j * (1 + w) ] = pieceOfCells[numberOfPieces];
                    cells[w * (radius-1) + i - j * w ] = pieceOfCells[numberOfPieces];
                    numberOfPieces++;
                }
            }
            cells[(radius - 1) * (1 + w)] = pieceOfCells[numberOfPieces];
        }

        public int GetCenter() {
            return (height / 2) * width + width / 2;
        }
        public static int GetCenter(int width, int height) {
            return (height / 2) * width + width / 2;
        }

        // 指定した座標を回転して求めた結果を返す
        // mapWidth : マップの幅
        // position : 回転前の座標
        // basePosition : 回転の中心座標
        // numberOfRotation : 回転させる回数（右隣の座標は1回転）
        public static int GetRotatedPosition(int position, int mapWidth, int basePosition, int numberOfRotation) {
            int px = position % mapWidth;
            int py = position / mapWidth;
            int bx = basePosition % mapWidth;
            int by = basePosition / mapWidth;
            // Each pass turns the point a sixth of a turn around the base. With width 3 and base
            // 4, position 5 goes to 8, then 7, 3, 0, 1 and back to 5. A zero or negative count
            // returns the position unchanged.
            for (int i = 0; i < numberOfRotation; i++) {
                int rotatedX = px - py + by; // 右にずらすのを +1　と定義
                int rotatedY = px - bx + by; // 右下にずらすのを +w_size と定義
                px = rotatedX;
                py = rotatedY;
            }
            return py * mapWidth + px;
        }
    }
}
