/*
 * Runs one tile puzzle inside a UI parent. LoadMap picks the map entry at viewData.mapIndex and
 * sets layout and rules. Initialize then wraps that tile data in a PluzzleMatrix and spawns one
 * PluzzleItem per cell, and NGUI click, drag and press events drive play. A map either allows
 * rotation, where clicking a tile turns it a quarter turn clockwise, or forbids it, where dragging
 * a tile onto a neighbouring blank swaps the two. Each tile GameObject is named "row|col", and
 * handlers parse that name to find the cell; after every move IsSuccess is checked, and gameState
 * 1 marks a solved puzzle and blocks further input.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scripts.Com.Game.Module.PluzzleUI
{
    /// <summary>
    /// 拼图小游戏。
    /// </summary>
    public class PluzzleGame : MiniGameDelaySuccess
    {
        /// <summary>
        /// Spacing between tile centres; LoadMap replaces the 100x100 default with the map's value.
        /// </summary>
        public Vector2 distance = new Vector2(100, 100);
        /// <summary>
        /// Tile size used to centre the grid; LoadMap sets it equal to distance.
        /// </summary>
        public Vector2 size = new Vector2(100, 100);

        /// <summary>
        /// Tile prefab, loaded once in the constructor and cloned for every cell on each Initialize
        /// or ReInitialize.
        /// </summary>
        GameObject prefabs;

        public PluzzleMatrix pluzzleMatrix;

        /// <summary>
        /// View objects parallel to pluzzleMatrix.pluzzleDataMatrix, indexed [row, col].
        /// </summary>
        public PluzzleItem[,] pluzzleItemArray;

        public Vector2 startPoint;

        /// <summary>
        /// Extra shift from the map entry, applied both to every tile and to the Line and LineH
        /// guides so they stay aligned.
        /// </summary>
        Vector2 offset = Vector2.zero;

        //加载地图数据
        List<PuzzleMatrix> puzzleMatrixList;

        bool isSuccess = false;
        /**
         * 允不允许旋转
         * */
        public bool canRotate;

        /**
         * 是什么样的拼图方式
         * */
        public int type;

        /**
         * 当前的图集
         * */
        public UIAtlas curentAtlas;

        /**
         * 滑动距离，滑动方向，滑动出去交换物体
         * */
        Vector2 dragDelta = Vector2.zero;

        /// <summary>
        /// Loads the tile prefab and clears parent; tiles are only created later by Initialize or
        /// ReInitialize.
        /// </summary>
        public PluzzleGame(Transform parent,TurnOverUI.ViewData viewData) : base(parent,viewData)
        {
            prefabs = UnityLoader.Com.Loader.ResMgr.instance.LocalLoad("UIPrefabs/PluzzleUI/PluzzleItem") as GameObject;

            UIComman.Clear(parent,true);
        }

        public override void Initialize()
        {
            base.Initialize();

            isSuccess = false;

            //计数器
            dragDelta = Vector2.zero;

            // LoadMap must run before the PluzzleMatrix is built, because it sets canRotate, which
            // decides the matrix's moveAble flag.
            PluzzleData[,] arr = LoadMap();

            // moveAble is the inverse of canRotate, so a map is either turn-by-click (OnClick
            // acts) or swap-by-drag (OnDrag collects movement), never both.
            pluzzleMatrix = new PluzzleMatrix(arr,!canRotate);

            pluzzleItemArray = new PluzzleItem[pluzzleMatrix.row,pluzzleMatrix.col];
            //加载图集
            curentAtlas = (UnityLoader.Com.Loader.ResMgr.instance.LocalLoad("UIPrefabs/PluzzleUI/"+viewData.staticViewVo.pluzzlePic+"/"+viewData.staticViewVo.pluzzlePic+"Prefab") as GameObject).GetComponent<UIAtlas>();
            //设置位移
            startPoint = new Vector2(-(pluzzleMatrix.col / 2f) * distance.x + size.x / 2,
                (pluzzleMatrix.row / 2f) * distance.y - size.y / 2);
            //加载页面

            GameObject go;
            // startPoint is the centre of cell [0,0]: with 3 columns and distance and size 100, x
            // = -1.5*100 + 50 = -100, so columns sit at -100, 0 and 100; y runs the same way
            // downward from +100, centring the grid on parent before offset is added.
            for (int i = 0; i < pluzzleMatrix.row; ++i)
            {
                for (int j = 0; j < pluzzleMatrix.col; ++j)
                {
                    go = NGUITools.AddChild(parent, prefabs);
                    // The "row|col" name is the only link from a clicked GameObject back to its
                    // cell; OnClick and OnPress parse it.
                    go.name = i.ToString() + "|" + j.ToString();

                    pluzzleItemArray[i, j] = new PluzzleItem(go.transform);
                    // The atlas is assigned before Update so the sprite name set there resolves in
                    // this map's atlas.
                    pluzzleItemArray[i, j].picture.atlas = curentAtlas;

                    pluzzleItemArray[i, j].Update(pluzzleMatrix.pluzzleDataMatrix[i, j]);

                    UIEventListener.Get(pluzzleItemArray[i, j].parent).onClick += OnClick;

                    UIEventListener.Get(pluzzleItemArray[i, j].parent).onDrag += OnDrag;
                    UIEventListener.Get(pluzzleItemArray[i, j].parent).onPress += OnPress;


                    // Row i goes down the screen (negative y) and column j to the right, both
                    // shifted by offset.
                    go.transform.localPosition = new Vector3(startPoint.x + distance.x * j+offset.x, -distance.y * i + startPoint.y+offset.y, 0);
                }
            }

            PuzzleUIView baseView = AppFacde.instance.GetControler<PluzzleUIControler>().baseView;
            //提示Tips
            baseView.lines.transform.FindChild("Line").localPosition = new Vector3(offset.x, 0, 0);
            baseView.lines.transform.FindChild("LineH").localPosition = new Vector3(0, offset.y, 0);
            // Called after pluzzleMatrix and size are set, since PuzzleUIView.SetType reads a
            // pluzzleMatrix row count and a size to lay out the divider lines.
            SetType(type);

        }

        /// <summary>
        /// Rebuilds the tiles from the current pluzzleMatrix without calling LoadMap, so moves made
        /// so far and the solved state are kept; the base ReInitialize runs after the grid exists.
        /// </summary>
        public override void ReInitialize()
        {
            UIComman.Clear(parent.transform,true);
            pluzzleItemArray = new PluzzleItem[pluzzleMatrix.row, pluzzleMatrix.col];
            //设置位移
            startPoint = new Vector2(-(pluzzleMatrix.col / 2f) * distance.x + size.x / 2,
                (pluzzleMatrix.row / 2f) * distance.y - size.y / 2);
            //加载图集
            curentAtlas = (UnityLoader.Com.Loader.ResMgr.instance.LocalLoad("UIPrefabs/PluzzleUI/" + viewData.staticViewVo.pluzzlePic + "/" + viewData.staticViewVo.pluzzlePic + "Prefab") as GameObject).GetComponent<UIAtlas>();
            //加载页面

            GameObject go;
            for (int i = 0; i < pluzzleMatrix.row; ++i)
            {
                for (int j = 0; j < pluzzleMatrix.col; ++j)
                {
                    go = NGUITools.AddChild(parent, prefabs);
                    go.name = i.ToString() + "|" + j.ToString();

                    pluzzleItemArray[i, j] = new PluzzleItem(go.transform);
                    pluzzleItemArray[i, j].picture.atlas = curentAtlas;

                    pluzzleItemArray[i, j].Update(pluzzleMatrix.pluzzleDataMatrix[i, j]);

                    UIEventListener.Get(pluzzleItemArray[i, j].parent).onClick += OnClick;

                    UIEventListener.Get(pluzzleItemArray[i, j].parent).onDrag += OnDrag;
                    UIEventListener.Get(pluzzleItemArray[i, j].parent).onPress += OnPress;


                    go.transform.localPosition = new Vector3(startPoint.x + distance.x * j + offset.x, -distance.y * i + startPoint.y + offset.y, 0);
                }
            }
            PuzzleUIView baseView = AppFacde.instance.GetControler<PluzzleUIControler>().baseView;
            //提示Tips
            baseView.lines.transform.FindChild("Line").localPosition = new Vector3(offset.x, 0, 0);
            baseView.lines.transform.FindChild("LineH").localPosition = new Vector3(0, offset.y, 0);
            SetType(type);

            base.ReInitialize();
        }

        public void SetType(int type)
        {

            PuzzleUIView baseView = AppFacde.instance.GetControler<PluzzleUIControler>().baseView;
            baseView.SetType(type);
        }
        /// <summary>
        /// Turns a tile in rotating maps; blank cells (hasData 0) are ignored. The GameObject gets
        /// -90 degrees on z at once, and direction steps 0, 1, 2, 3 and back to 0, matching the
        /// -90*direction angle that PluzzleItem.Update sets.
        /// </summary>
        public void OnClick(GameObject go)
        {
            if (!enabled)
                return;
            //可旋转才能够旋转
            if (!canRotate || gameState == 1)
                return;
            int row = int.Parse(go.name.Split('|')[0]);
            int col = int.Parse(go.name.Split('|')[1]);

            // CallBack runs before the blank check, so clicking a blank tile still triggers it.
            CallBack();

            //选择空白的图片不能够旋转
            if (pluzzleMatrix.pluzzleDataMatrix[row, col].hasData == 0)
                return;
            //旋转木块动画表现
            go.transform.Rotate(new Vector3(0, 0, -90));

            //旋转木块数据表现()顺时针旋转
            ++pluzzleMatrix.pluzzleDataMatrix[row, col].direction;
            //检测旋转是否超过限制
            pluzzleMatrix.pluzzleDataMatrix[row, col].direction %= 4;
            Debug.Log("pluzzleMatrix.IsSuccess()= " + pluzzleMatrix.IsSuccess());
            //如果游戏成功
            gameState = pluzzleMatrix.IsSuccess() == true ? 1 : 0;
            if (gameState == 1)
            {
                OnSuccess(viewData);

            }

            dragDelta = Vector2.zero;
            SoundsMgr.instance.ClickPlay();

        }

        public override void OnFailed()
        {



        }


        /// <summary>
        /// A press starts a fresh drag total, and the release turns it into a swap. A drag longer
        /// than 0.1 takes its dominant axis, so (-30, 5) means one column left and (4, 20) one row
        /// up, since row 0 is the top row. Drags off the grid edge return without a move.
        /// </summary>
        public void OnPress(GameObject go, bool state)
        {

            if (!enabled || gameState == 1)
                return;
            if (state)
                dragDelta = Vector2.zero;
            if (!state)
            {
                CallBack();
                int row = int.Parse(go.name.Split('|')[0]);
                int col = int.Parse(go.name.Split('|')[1]);
                if (dragDelta.magnitude > 0.1f)
                {
                    IntVector index1 = new IntVector(row, col);
                    IntVector index2;
                    if (Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y))
                    {
                        if (dragDelta.x < 0)
                        {
                            if (col == 0)
                                return;
                            index2 = new IntVector(row, col - 1);
                        }
                        else
                        {
                            if (col == pluzzleMatrix.col - 1)
                                return;
                            index2 = new IntVector(row, col + 1);
                        }
                    }
                    else
                    {
                        if (dragDelta.y > 0)
                        {
                            if (row == 0)
                                return;
                            index2 = new IntVector(row - 1, col);
                        }
                        else
                        {
                            if (row == pluzzleMatrix.row - 1)
                                return;
                            index2 = new IntVector(row + 1, col);
                        }
                    }

                    //交换数据
                    SoundsMgr.instance.ClickPlay();
                    // Only a pair that includes a blank cell may swap; the data is exchanged in
                    // the matrix and both item views are redrawn from their new cells.
                    if (pluzzleMatrix.CanSwap(index1, index2))
                    {

                        pluzzleMatrix.Swap(index1, index2);

                        pluzzleItemArray[index1.x, index1.y].Update(pluzzleMatrix.pluzzleDataMatrix[index1.x, index1.y]);
                        pluzzleItemArray[index2.x, index2.y].Update(pluzzleMatrix.pluzzleDataMatrix[index2.x, index2.y]);

                        //修改数据.旋转标记
                        pluzzleItemArray[index1.x, index1.y].parent.name = index1.x.ToString() + "|" + index1.y.ToString();
                        pluzzleItemArray[index2.x, index2.y].parent.name = index2.x.ToString() + "|" + index2.y.ToString();
                    }
                    //判断是否成功
                    gameState = pluzzleMatrix.IsSuccess() == true ? 1 : 0;
                    // Success is checked after every qualifying drag, even when the swap was
                    // refused.
                    if (gameState == 1)
                    {
                        OnSuccess(viewData);

                    }



                }
                dragDelta = Vector2.zero;
            }
        }

        /// <summary>
        /// Adds up NGUI drag deltas between press and release. It is ignored in rotating maps,
        /// where moveAble is false, so OnPress never sees a drag there.
        /// </summary>
        public void OnDrag(GameObject go, Vector2 delta)
        {
            if (!enabled || !pluzzleMatrix.moveAble)
                return;
            dragDelta += delta;
        }
        /// <summary>
        /// Reads the map list and takes the entry at viewData.mapIndex. Besides returning its tile
        /// data, it stores canRotate, distance, size (copied from distance), offset and type as
        /// fields, which Initialize uses next.
        /// </summary>
        public PluzzleData[,] LoadMap()
        {
            puzzleMatrixList = TurnOverUI.MatrixMap.LoadPluzzleMap("zh_CN/Datas/MiniGameMap/PuzzleMap");
            PluzzleData[,] arr = puzzleMatrixList[viewData.mapIndex].matrixArray;
            canRotate = puzzleMatrixList[viewData.mapIndex].canRotate;
            distance = puzzleMatrixList[viewData.mapIndex].distance;

            offset = puzzleMatrixList[viewData.mapIndex].offset;

            size = puzzleMatrixList[viewData.mapIndex].distance;

            type = puzzleMatrixList[viewData.mapIndex].type;

            return arr;

        }

        /// <summary>
        /// Unloads the atlas texture only while curentAtlas is set; once RelaseResource has nulled
        /// it, this step is skipped.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            pluzzleMatrix = null;
            pluzzleItemArray = null;

            puzzleMatrixList = null;

            if (curentAtlas != null)
            {
                Resources.UnloadAsset(curentAtlas.texture);
            }

        }

        /// <summary>
        /// Unloads the texture through tile [0,0]'s atlas, which is curentAtlas. It must run while
        /// pluzzleItemArray still holds tiles, before Dispose nulls it.
        /// </summary>
        public override void RelaseResource()
        {
            curentAtlas = null;
            Resources.UnloadAsset(pluzzleItemArray[0, 0].picture.atlas.texture);
        }
    }
}
