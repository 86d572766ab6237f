/*
 * Runs a sudoku board. Initialize loads the map chosen by viewData.mapIndex, keeps it as the fixed
 * givens and clones it as the editable grid, then CreateItems lays out one SudokuItem per cell.
 * Clicking an editable cell remembers its position and shows the shared InputNum panel. A digit or
 * delete button then writes through SetNum to that remembered cell, redraws every cell with
 * duplicates marked, and checks for a full board without conflicts. gameState 1 marks the puzzle
 * solved and blocks further input. The constructor subscribes the panel's buttons, and Dispose
 * removes the same handlers.
 */
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module.SudokuUI
{
    /// <summary>
    /// 数独：地图中非0为固定数字，0为空格；点击空格弹出数字输入，1-9填入，X清除；
    /// 行、列、宫内重复的数字标出，填满且无重复即成功
    /// </summary>
    public class SudokuGame : MiniGame
    {
        private const int boxSize = 3;
        private GameObject prefabs;
        public Vector2 distance = new Vector2(50, 50);
        public int[,] mapArray;
        public int[,] numArray;
        public SudokuItem[,] sudokuItemArray;
        public InputNum inputNum;
        private int currentRow;
        private int currentCol;

        public SudokuGame(Transform parent, ViewData viewData)
            : base(parent, viewData)
        {
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/SudokuUI/SudokuItem") as GameObject;
            // The input panel is looked up as a child of the parent's own parent, not of the grid,
            // so clearing the grid's children leaves it in place.
            inputNum = new InputNum(parent.parent.FindChild("InputNum"));
            for (int i = 0; i < inputNum.numArray.Length; i++)
            {
                UIEventListener.Get(inputNum.numArray[i]).onClick += NumOnClick;
            }
            UIEventListener.Get(inputNum.Del).onClick += DelOnClick;
            UIEventListener.Get(inputNum.Background).onClick += BackgroundOnClick;
        }

        public override void Initialize()
        {
            gameState = 0;
            mapArray = MatrixMap.LoadMatrixMap("zh_CN/Datas/MiniGameMap/SudokuMap")[viewData.mapIndex].intArray;
            // Clone keeps mapArray as the untouched givens: isStatic comes from it, while player
            // input only changes numArray.
            numArray = (int[,])mapArray.Clone();
            CreateItems();
        }

        public override void ReInitialize()
        {
            // Rebuilds the cells from the current numArray, so digits already entered survive,
            // unlike Initialize, which reloads the map.
            CreateItems();
        }

        public override void RelaseResource()
        {
            inputNum.SetActive(false);
            UIComman.Clear(parent.transform, true);
        }

        public override void Dispose()
        {
            for (int i = 0; i < inputNum.numArray.Length; i++)
            {
                UIEventListener.Get(inputNum.numArray[i]).onClick -= NumOnClick;
            }
            UIEventListener.Get(inputNum.Del).onClick -= DelOnClick;
            UIEventListener.Get(inputNum.Background).onClick -= BackgroundOnClick;
            base.Dispose();
        }

        /// <summary>
        /// 按当前数字生成格子
        /// </summary>
        private void CreateItems()
        {
            inputNum.SetActive(false);
            UIComman.Clear(parent.transform, true);
            int row = numArray.GetLength(0);
            int col = numArray.GetLength(1);
            // Centres the grid on the parent: for 9 columns at 50 spacing, x starts at -(8/2)*50 =
            // -200 and y at 200, so cell (0,0) sits at (-200,200) and cell (8,8) at (200,-200).
            Vector2 startPoint = new Vector2(-(col - 1) / 2.0f * distance.x, (row - 1) / 2.0f * distance.y);
            sudokuItemArray = new SudokuItem[row, col];
            GameObject go;
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    go = NGUITools.AddChild(parent, prefabs);
                    // OnClick recovers the cell's row and column by splitting this name on '|'.
                    go.name = i + "|" + j;
                    go.transform.localPosition = new Vector3(startPoint.x + distance.x * j, -distance.y * i + startPoint.y, 0);
                    sudokuItemArray[i, j] = new SudokuItem(go.transform);
                    sudokuItemArray[i, j].isStatic = mapArray[i, j] != 0;
                    UIEventListener.Get(go).onClick += OnClick;
                }
            }
            UpdateUI();
            AppFacde.instance.GetControler<SudokuUIControler>().baseView.UpdateTips();
        }

        /// <summary>
        /// 刷新数字，重复的标出
        /// </summary>
        public void UpdateUI()
        {
            for (int i = 0; i < numArray.GetLength(0); i++)
            {
                for (int j = 0; j < numArray.GetLength(1); j++)
                {
                    if (IsSame(i, j))
                        sudokuItemArray[i, j].SetSame(numArray[i, j]);
                    else
                        sudokuItemArray[i, j].SetNum(numArray[i, j]);
                }
            }
        }

        /// <summary>
        /// 该格数字在所在行、列或宫内是否重复
        /// </summary>
        public bool IsSame(int row, int col)
        {
            int num = numArray[row, col];
            if (num == 0)
            {
                // Empty cells never count as duplicates, so zeros are never marked and never
                // conflict with each other.
                return false;
            }
            // Top-left cell of the 3x3 box: row 4, col 7 gives boxRow 3, boxCol 6.
            int boxRow = row / boxSize * boxSize;
            int boxCol = col / boxSize * boxSize;
            // One loop scans the row, the column and the box together; k/3 and k%3 step through
            // the box, so k = 5 in box (3,6) visits cell (4,8).
            for (int k = 0; k < numArray.GetLength(0); k++)
            {
                if ((k != col && numArray[row, k] == num) || (k != row && numArray[k, col] == num))
                {
                    return true;
                }
                int i = boxRow + k / boxSize;
                int j = boxCol + k % boxSize;
                if ((i != row || j != col) && numArray[i, j] == num)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 填满且没有重复
        /// </summary>
        public bool IsSuccess()
        {
            for (int i = 0; i < numArray.GetLength(0); i++)
            {
                for (int j = 0; j < numArray.GetLength(1); j++)
                {
                    // A zero anywhere fails the check, so a board with no conflicts but with
                    // blanks is not yet a success.
                    if (numArray[i, j] == 0 || IsSame(i, j))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 点击格子：空格弹出数字输入
        /// </summary>
        public void OnClick(GameObject go)
        {
            // gameState 1 is set once the puzzle is solved, which freezes the board.
            if (!enabled || gameState == 1)
            {
                return;
            }
            string[] index = go.name.Split('|');
            int i = int.Parse(index[0]);
            int j = int.Parse(index[1]);
            // Clicking a given cell closes any open input panel instead of selecting it, so
            // currentRow and currentCol keep the last editable cell.
            if (sudokuItemArray[i, j].isStatic)
            {
                inputNum.SetActive(false);
                return;
            }
            currentRow = i;
            currentCol = j;
            inputNum.SetActive(true);
            SoundsMgr.instance.ClickPlay();
        }

        void NumOnClick(GameObject go)
        {
            // Each digit button's GameObject name is its digit, parsed as the value to write.
            SetNum(int.Parse(go.name));
        }

        void DelOnClick(GameObject go)
        {
            // Zero is the empty value, so delete clears the selected cell.
            SetNum(0);
        }

        void BackgroundOnClick(GameObject go)
        {
            inputNum.SetActive(false);
        }

        /// <summary>
        /// 给选中的格子填数（0为清除），填满且无重复即成功
        /// </summary>
        void SetNum(int num)
        {
            if (!enabled || gameState == 1)
            {
                return;
            }
            inputNum.SetActive(false);
            // Writes to the cell chosen by the last OnClick on an editable cell; the panel is only
            // shown after such a click sets currentRow and currentCol.
            numArray[currentRow, currentCol] = num;
            UpdateUI();
            SoundsMgr.instance.ClickPlay();
            if (IsSuccess())
            {
                // Setting gameState before OnSuccess makes later clicks and digit presses return
                // early, so success is reported once.
                gameState = 1;
                OnSuccess(viewData);
            }
        }
    }
}
