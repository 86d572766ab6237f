/*
 * Keeps a 2048-style board as a grid of ints, where 0 is an empty cell and any other value is a
 * tile. Each Move method slides and merges tiles toward one edge in place, records in moved
 * whether anything changed, and then calls RandomSet. RandomSet checks for a 2048 tile, drops a
 * new 2 or 4 into a random empty cell after a real move, or resets the board when no move is left.
 * Outcomes reach the caller only through endGameEvent: true for a win, false for a loss.
 */
using System.Collections.Generic;
using UnityEngine;
using Scripts.Com.Game.Module.PluzzleUI;

namespace Scripts.Com.Game.Module.NumberGameUI
{
    public class Number2048
    {
        /// <summary>
        /// Indexed [row, column]. MoveUp packs tiles toward row 0 and MoveLeft packs them toward
        /// column 0.
        /// </summary>
        public int[,] matrixData;

        public int row;

        public int col;

        private bool failed;

        private bool moved;

        private bool success = true;

        /// <summary>
        /// The two starting tiles at [1,1] and [3,2] need at least 4 rows and 3 columns, or the
        /// array access throws IndexOutOfRangeException.
        /// </summary>
        public Number2048(int row, int col)
        {
            this.row = row;
            this.col = col;
            this.matrixData = new int[row, col];
            matrixData[1, 1] = 2;
            matrixData[3, 2] = 2;
        }
        /// <summary>
        /// Clears every cell and puts back the same two starting 2s as the constructor. RandomSet
        /// calls it on a loss, before raising endGameEvent.
        /// </summary>
        public void ReInitialize()
        {
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    matrixData[i, j] = 0;
                }
            }
            matrixData[1, 1] = 2;
            matrixData[3, 2] = 2;
        }
        /// <summary>
        /// Scans each row from column 1 rightward, and nextZeroIndex is the leftmost column a tile
        /// may still land in or merge with. Sliding into an empty cell sets it to that cell, so the
        /// tile can still merge with the next one. A merge sets it one past, so a merged tile never
        /// merges again in the same move. Trace [2,2,2,0]: column 1 merges into column 0, giving
        /// [4,0,2,0] with next 1, then column 2 slides to column 1, giving [4,2,0,0].
        /// </summary>
        public void MoveLeft()
        {
            int nextZeroIndex = 0;
            moved = false;

            for (int i = 0; i < row; i++)
            {
                for (int j = 1; j < col; j++)
                {
                    if (matrixData[i, j] != 0)
                    {
                        for (int n = nextZeroIndex; n < j; n++)
                        {
                            if (matrixData[i, n] == 0)
                            {
                                matrixData[i, n] = matrixData[i, j];
                                matrixData[i, j] = 0;
                                nextZeroIndex = n;
                                moved = true;
                                break;
                            }
                            else if (matrixData[i, n] == matrixData[i, j])
                            {
                                // Adding the cell to itself doubles it, which equals the sum
                                // because the two tiles are equal.
                                matrixData[i, n] += matrixData[i, n];
                                matrixData[i, j] = 0;
                                moved = true;

                                nextZeroIndex = n + 1;
                                break;
                            }
                            else if (matrixData[i, n] != 0)
                            {
                                // A different nonzero tile blocks this cell, so the scan moves
                                // past it. If n reaches j without a break, the tile stays where it
                                // is.
                                nextZeroIndex = n + 1;
                            }
                        }
                    }
                }
                // Reset for each row so every row is packed independently.
                nextZeroIndex = 0;
            }
            RandomSet();
        }
        /// <summary>
        /// Mirror of MoveLeft: scans from column col-2 leftward and packs toward column col-1, with
        /// nextZeroIndex counting down.
        /// </summary>
        public void MoveRight()
        {
            int nextZeroIndex = col - 1;
            moved = false;
            for (int i = 0; i < row; i++)
            {
                for (int j = col - 2; j >= 0; j--)
                {
                    if (matrixData[i, j] != 0)
                    {
                        for (int n = nextZeroIndex; n > j; n--)
                        {
                            if (matrixData[i, n] == 0)
                            {
                                matrixData[i, n] = matrixData[i, j];
                                matrixData[i, j] = 0;
                                nextZeroIndex = n;
                                moved = true;
                                break;
                            }
                            else if (matrixData[i, n] == matrixData[i, j])
                            {
                                matrixData[i, n] += matrixData[i, n];
                                matrixData[i, j] = 0;
                                moved = true;
                                nextZeroIndex = n - 1;
                                break;
                            }
                            else if (matrixData[i, n] != 0)
                            {
                                nextZeroIndex = n - 1;
                            }
                        }
                    }
                }
                nextZeroIndex = col - 1;
            }
            RandomSet();
        }
        /// <summary>
        /// Same as MoveLeft but applied to columns, packing toward row 0. Here i is the column, and
        /// j and n are rows.
        /// </summary>
        public void MoveUp()
        {
            int nextZeroIndex = 0;
            moved = false;

            for (int i = 0; i < col; i++)
            {
                for (int j = 1; j < row; j++)
                {
                    if (matrixData[j, i] != 0)
                    {
                        for (int n = nextZeroIndex; n < j; n++)
                        {
                            if (matrixData[n, i] == 0)
                            {
                                matrixData[n, i] = matrixData[j, i];
                                matrixData[j, i] = 0;
                                nextZeroIndex = n;
                                moved = true;
                                break;
                            }
                            else if (matrixData[n, i] == matrixData[j, i])
                            {
                                matrixData[n, i] += matrixData[n, i];
                                matrixData[j, i] = 0;
                                moved = true;
                                nextZeroIndex = n + 1;
                                break;
                            }
                            else if (matrixData[n, i] != 0)
                            {
                                nextZeroIndex = n + 1;
                            }
                        }
                    }
                }
                nextZeroIndex = 0;
            }
            RandomSet();
        }
        /// <summary>
        /// Mirror of MoveUp, packing each column toward row row-1.
        /// </summary>
        public void MoveDown()
        {
            int nextZeroIndex = row - 1;
            moved = false;
            for (int i = 0; i < col; i++)
            {
                for (int j = row - 2; j >= 0; j--)
                {
                    if (matrixData[j, i] != 0)
                    {
                        for (int n = nextZeroIndex; n > j; n--)
                        {
                            if (matrixData[n, i] == 0)
                            {
                                matrixData[n, i] = matrixData[j, i];
                                matrixData[j, i] = 0;
                                nextZeroIndex = n;
                                moved = true;
                                break;
                            }
                            else if (matrixData[n, i] == matrixData[j, i])
                            {
                                matrixData[n, i] += matrixData[n, i];
                                matrixData[j, i] = 0;
                                moved = true;
                                nextZeroIndex = n - 1;
                                break;
                            }
                            else if (matrixData[n, i] != 0)
                            {
                                nextZeroIndex = n - 1;
                            }
                        }
                    }
                }
                nextZeroIndex = row - 1;
            }
            RandomSet();
        }

        /// <summary>
        /// Runs at the end of every move. A 2048 tile wins at once, with no tile added. Otherwise a
        /// new tile is placed only if the move changed the board and some cell is empty. With no
        /// empty cell, the board is reset and a loss reported when no adjacent pair can merge.
        /// </summary>
        public void RandomSet()
        {
            if (ChechGet(2048))
            {
                if (endGameEvent != null) endGameEvent(true);
                return;
            }

            List<IntVector> vectors = GetRandomAbleIndex();
            if (vectors.Count > 0)
            {
                if (moved)
                {
                    int index = Random.Range(0, vectors.Count);
                    IntVector vetor = vectors[index];
                    // Range(0, 101) with int arguments yields 0 to 100, and 51 of those values are
                    // even, so a 2 comes slightly more often than a 4.
                    matrixData[vetor.x, vetor.y] = Random.Range(0, 101) % 2 == 0 ? 2 : 4 ;
                }
            }
            else if (isGameOver)
            {
                ReInitialize();
                if (endGameEvent != null) endGameEvent(false);
            }
        }

        /// <summary>
        /// True when no two horizontally or vertically adjacent cells are equal. Zeros count as
        /// equal to each other, so the result is meaningful only on a full board, which is the only
        /// case where RandomSet reads it.
        /// </summary>
        public bool isGameOver
        {
            get
            {
                for (int i = 0; i < row; i++)
                {
                    for (int j = 1; j < col; j++)
                    {
                        if (matrixData[i, j] == matrixData[i, j - 1])
                        {
                            return false;
                        }
                    }
                }

                for (int i = 0; i < col; i++)
                {
                    for (int j = 1; j < row; j++)
                    {
                        if (matrixData[j, i] == matrixData[j - 1, i])
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// True if any cell holds exactly value. RandomSet uses it with 2048 as the win test.
        /// </summary>
        public bool ChechGet(int value)
        {
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    if (matrixData[i, j] == value)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Lists every empty cell as IntVector(row, column), in row-major order.
        /// </summary>
        public List<IntVector> GetRandomAbleIndex()
        {
            List<IntVector> vectors = new List<IntVector>();
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    if (matrixData[i, j] == 0)
                    {
                        vectors.Add(new IntVector(i, j));
                    }
                }
            }
            return vectors;
        }
        /// <summary>
        /// Raised with true when a 2048 tile appears, and with false after the board has already
        /// been reset on a loss. When nothing is subscribed, the calls are skipped.
        /// </summary>
        public delegate void EndGameEvent(bool isSuccess);
        public EndGameEvent endGameEvent;
    }
}
