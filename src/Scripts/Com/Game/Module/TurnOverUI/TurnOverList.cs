/*
 * Runs the turn-over memory game. Cards are laid out in a grid from a level map, the player flips
 * them two at a time looking for matching types, and every second click two cards swap places with
 * an animation. Initialize builds the grid and must run before any clicks or Update calls. Each
 * card's GameObject is named "row|column" so OnClick can find its data. Update drives both the
 * flip animations and the swap, and renames objects after each swap. When all cards are matched,
 * OnSuccess runs; more than maxClickCount clicks restarts the level through OnFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module.PluzzleUI;

namespace Scripts.Com.Game.Module.TurnOverUI
{
    public class TurnOverList : MiniGame
    {

         /// <summary>
         /// Spacing between card centres, in local units.
         /// </summary>
         public IntVector distance = new IntVector(100,100);

         /// <summary>
         /// 数据数组
         /// </summary>
         public TurnOverData[,] matrixArray;

         /// <summary>
         /// 预制体
         /// </summary>
         private GameObject prefabs;

         private int row;
         private int col;

         /// <summary>
         /// Local position of the top-left card, chosen so that the grid is centred on the parent.
         /// </summary>
         public Vector2 startPoint;

         /// <summary>
         /// 当前设置翻转精灵
         /// </summary>
         public TurnOverData currentOpened;

         /// <summary>
         /// 点击次数
         /// </summary>
         private int clickCount;

         /// <summary>
         /// 点击成功
         /// </summary>
         private bool isSuccess;

         /// <summary>
         /// 点击失败
         /// </summary>
         private bool failed;
         /// <summary>
         /// 点击次数上限
         /// </summary>
         private int maxClickCount=50;

        /// <summary>
        /// 是否处于动画状态中
        /// </summary>
        private bool onSwapAnimation;

        /// <summary>
        /// 动画交换中需要发生位置交换的
        /// </summary>
        private IntVector intVectorA;

        /// <summary>
        /// 动画交换中需要发生位置交换的
        /// </summary>
        private IntVector intVectorB;

        /// <summary>
        /// A交换移动的一个向量
        /// </summary>
        private Vector3 moveVectorA;

        /// <summary>
        /// B交换移动的一个向量
        /// </summary>
        private Vector3 moveVectorB;

        /// <summary>
        /// 原始位置A
        /// </summary>
        private Vector3 primePositionA;

        /// <summary>
        /// 原始位置B
        /// </summary>
        private Vector3 primePositionB;

        /// <summary>
        /// Delay in seconds before a queued swap starts moving.
        /// </summary>
        private float yiliedTime;

         private List<MatrixMap> matrixMapList;

         public UIAtlas currentAtlas;

         public TurnOverList(Transform parent, ViewData viewData)
             : base(parent, viewData)
         {

             prefabs = ResMgr.instance.LocalLoad("UIPrefabs/TurnOverUI/TurnOverItem") as GameObject; 

         }

         /// <summary>
         /// 加载地图
         /// </summary>
         /// <returns></returns>
         public int[,] LoadMap()
         {

             // Reads and parses the level file again on each call; viewData.mapIndex must be a
             // valid index into its Map list.
             matrixMapList = MatrixMap.LoadMatrixMap("zh_CN/Datas/MiniGameMap/TurnOverLevel");

             return matrixMapList[viewData.mapIndex].intArray;
         }

         /// <summary>
         /// Runs as a finalizer when the garbage collector collects this object, not at a fixed
         /// point in the game.
         /// </summary>
         ~TurnOverList()
         {
             ResourcePositionManager.instance.EnqueueLocation(@"UIPrefabs/TurnOverUI/TurnOverItem");
             ResourcePositionManager.instance.EnqueueLocation(@"UIPrefabs/TurnOverUI/" + viewData.staticViewVo.turnOverPic + "/" + viewData.staticViewVo.turnOverPic + "Prefab");
         }

         public override void Initialize()
         {

             // Every card uses this one atlas, which RelaseResource later unloads through the
             // first card.
             currentAtlas = (ResMgr.instance.LocalLoad(@"UIPrefabs/TurnOverUI/" + viewData.staticViewVo.turnOverPic + "/" + viewData.staticViewVo.turnOverPic + "Prefab") as GameObject).GetComponent<UIAtlas>();

             currentOpened = null;

             clickCount = 0;

             isSuccess = false;

             // Destroys any cards left from a previous round before building new ones.
             UIComman.Clear(parent.transform, true);

             int[,] intArray = LoadMap();

             row = intArray.GetLength(0);

             col = intArray.GetLength(1);

             // Example: 3 rows, 4 columns and a spacing of 100 give startPoint (-150, 100), so
             // cards run from x -150 to 150 and from y 100 to -100.
             startPoint = new Vector2(-(col - 1) / 2.0f * distance.x, (row - 1) / 2.0f * distance.y);

             matrixArray = new TurnOverData[row, col];
             GameObject go;
             TurnOverItem turnOverItem;

             for (int i = 0; i < row; i++)
             {
                 for (int j = 0; j < col; j++)
                 {
                     go = NGUITools.AddChild(parent, prefabs);
                     // OnClick and the swap code use this name to map a clicked object back to its
                     // array position.
                     go.name = i + "|" + j;
                     go.transform.localPosition = new Vector3(startPoint.x + distance.x * j, -distance.y * i + startPoint.y, 0);
                     turnOverItem = new TurnOverItem(go.transform);
                     turnOverItem.sprite.atlas = currentAtlas;
                     turnOverItem.spriteAsk.atlas = currentAtlas;
                    
                     matrixArray[i, j] = new TurnOverData(intArray[i, j], turnOverItem);

                     matrixArray[i, j].UpdateUI();

                     UIEventListener.Get(matrixArray[i, j].turnOverItem.parent).onClick += OnClick;

                 }
             }

             AppFacde.instance.GetControler<TurnOverUIControler>().baseView.UpdateTips();

         }

         /// <summary>
         /// Rebuilds the card objects for the current grid, keeping each cell's type but resetting
         /// every card to face down and unmatched. It relies on row, col, startPoint and
         /// matrixArray from an earlier Initialize and leaves clickCount unchanged.
         /// </summary>
         public override void ReInitialize()
         {
             currentOpened = null;

             UIComman.Clear(parent.transform, true);

             GameObject go;
             TurnOverItem turnOverItem;

             for (int i = 0; i < row; i++)
             {
                 for (int j = 0; j < col; j++)
                 {
                     go = NGUITools.AddChild(parent, prefabs);
                     go.name = i + "|" + j;
                     go.transform.localPosition = new Vector3(startPoint.x + distance.x * j, -distance.y * i + startPoint.y, 0);
                     turnOverItem = new TurnOverItem(go.transform);
                     turnOverItem.sprite.atlas = currentAtlas;
                     turnOverItem.spriteAsk.atlas = currentAtlas;


                     matrixArray[i, j] = new TurnOverData(matrixArray[i, j].type, turnOverItem);

                     matrixArray[i, j].UpdateUI();

                     UIEventListener.Get(matrixArray[i, j].turnOverItem.parent).onClick += OnClick;

                 }
             }

             AppFacde.instance.GetControler<TurnOverUIControler>().baseView.UpdateTips();
         }

         public void OnClick(GameObject go)
         {

             int i = int.Parse(go.name.Split('|')[0]);

             int j = int.Parse(go.name.Split('|')[1]);

             // Clicks on matched cards, after success, or during a swap are ignored and not
             // counted.
             if (matrixArray[i, j].isMatched || isSuccess||onSwapAnimation)
             {
                 return;
             }

             clickCount++;

             if (currentOpened == null)
             {

                 matrixArray[i, j].OnSetTurnOver();

                 matrixArray[i, j].UpdateUI();

                 currentOpened = matrixArray[i, j];

             }
             else if (matrixArray[i, j] == currentOpened)
             {
                 matrixArray[i, j].OnSetTurnOver();

                 matrixArray[i, j].UpdateUI();

                 currentOpened = null;
             }
             else
             {

                 // The second card matches the open one: it is turned face up, both cards become
                 // matched and stay up, and the success check runs.
                 if (matrixArray[i, j].type == currentOpened.type && matrixArray[i, j] != currentOpened)
                 {
                     matrixArray[i, j].OnSetTurnOver();

                     matrixArray[i, j].UpdateUI();

                     matrixArray[i, j].isMatched = true;

                     currentOpened.isMatched = true;

                     currentOpened = null;

                     IsSuccess();


                     if (isSuccess)
                     {
                         OnSuccess(viewData);
                     }
                 }
                 else
                 {
                     // Mismatch: the new card turns up, the old one turns back down, and the new
                     // card becomes the open one. Example: open A, then click B of another type; A
                     // hides and B stays up waiting for a partner.
                     matrixArray[i, j].OnSetTurnOver();

                     matrixArray[i, j].UpdateUI();

                     currentOpened.OnSetTurnOver();

                     currentOpened.UpdateUI();

                     currentOpened = matrixArray[i, j];
                 }


             }

             // On the 51st counted click the level restarts; Initialize resets clickCount to 0.
             if (clickCount >maxClickCount)
             {
                 failed = true;

                 OnFailed();
                  return;
             }

             // Every second counted click queues a swap, which starts after the 0.3 s delay
             // counted down in Update.
             if (clickCount % 2 == 0)
             {
                 GetRandomIndex();
                 onSwapAnimation = true;
                 yiliedTime = 0.3f;
             }

         }

         //达到翻转次数上限，重新开始
         public override void OnFailed()
         {
             // Rebuilds the level from the map, resetting the cards, the open card, the click
             // count and the success flag.
             Initialize();
         }

         /// <summary>
         /// 得到两个交换位置的坐标
         /// </summary>
         public void GetRandomIndex()
         {

             #region 关键步骤

             // Picks two cells in different rows and different columns. RemoveAt(intVectorA.x)
             // removes the chosen row because the list starts as 0..row-1, so each index equals
             // its value. The grid therefore needs at least two rows and two columns.
             List<int> rowList = new List<int>();
             List<int> colList = new List<int>();
             for (int i = 0; i < row; i++) rowList.Add(i);
             for (int i = 0; i < col; i++) colList.Add(i);
             intVectorA.x = rowList[UnityEngine.Random.Range(0, 1000) % rowList.Count]; rowList.RemoveAt(intVectorA.x);
             intVectorB.x = rowList[UnityEngine.Random.Range(0, 1000) % rowList.Count];
             intVectorA.y = colList[UnityEngine.Random.Range(0, 1000) % colList.Count]; colList.RemoveAt(intVectorA.y);
             intVectorB.y = colList[UnityEngine.Random.Range(0, 1000) % colList.Count];

             // Positions are recorded now so that Update can move each card toward the other's
             // start and snap both there exactly.
             moveVectorA = matrixArray[intVectorB.x, intVectorB.y].turnOverItem.localPosition - matrixArray[intVectorA.x, intVectorA.y].turnOverItem.localPosition;

             moveVectorB= -moveVectorA;

             primePositionA = matrixArray[intVectorA.x, intVectorA.y].turnOverItem.localPosition;

             primePositionB = matrixArray[intVectorB.x, intVectorB.y].turnOverItem.localPosition;

             #endregion

         }
                 

         /// <summary>
         /// Sets isSuccess only when every card in the grid is matched.
         /// </summary>
         private void IsSuccess()
         {

             #region 检查是否成功

             for (int i = 0; i < row; i++)
             {
                 for (int j = 0; j < col; j++)
                 {
                     if (!matrixArray[i, j].isMatched)
                     {
                         isSuccess = false;
                         return;
                     }
                 }
             }

             isSuccess = true;

             #endregion
         }

         public override void Update()
         {

             for (int i = 0; i < row; i++)
             {
                 for (int j = 0; j < col; j++)
                 {
                     matrixArray[i, j].PlayAniamtion();
                 }

             }

             if (onSwapAnimation)
             {
                 yiliedTime -= Time.deltaTime;

                 if (yiliedTime <= 0)
                 {
                     // Each card moves by twice its offset per second, so a swap completes in
                     // about half a second.
                     matrixArray[intVectorA.x, intVectorA.y].turnOverItem.localPosition += moveVectorA * 2 * Time.deltaTime;
                     matrixArray[intVectorB.x, intVectorB.y].turnOverItem.localPosition += moveVectorB * 2 * Time.deltaTime;
                     // The dot product turns negative once card A has passed B's original
                     // position, which ends the motion even if the last frame overshoots.
                     if (Vector3.Dot(moveVectorA, primePositionB - matrixArray[intVectorA.x, intVectorA.y].turnOverItem.localPosition) < 0)
                     {
                         matrixArray[intVectorA.x, intVectorA.y].turnOverItem.localPosition = primePositionB;
                         matrixArray[intVectorB.x, intVectorB.y].turnOverItem.localPosition = primePositionA;
                         // Swaps the data along with the positions; currentOpened keeps pointing
                         // at the same card object, so an open card stays open after it moves.
                         TurnOverData temp = matrixArray[intVectorA.x, intVectorA.y];
                         matrixArray[intVectorA.x, intVectorA.y] = matrixArray[intVectorB.x, intVectorB.y];
                         matrixArray[intVectorB.x, intVectorB.y] = temp;
                         // Renames both objects to their new cells so that later clicks parse the
                         // right indices.
                         matrixArray[intVectorA.x, intVectorA.y].turnOverItem.parent.name = intVectorA.x.ToString() + "|" + intVectorA.y.ToString();
                         matrixArray[intVectorB.x, intVectorB.y].turnOverItem.parent.name = intVectorB.x.ToString() + "|" + intVectorB.y.ToString();
                         onSwapAnimation = false;
                     }
                 }
             }
         }

         /// <summary>
         /// Unloads the shared atlas texture through the first card, then destroys all card
         /// objects; this assumes the grid has at least one card.
         /// </summary>
         public override void RelaseResource()
         {
             Resources.UnloadAsset(matrixArray[0, 0].turnOverItem.sprite.atlas.texture);
             UIComman.Clear(parent.transform, true);
         }


    }

    

}
