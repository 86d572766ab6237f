/*
 * Reads mini-game level layouts from JSON text assets under Resources and turns them into typed
 * structures: integer grids for the turn-over game, puzzle grids, step orders and layered rotate
 * grids. Each loader expects a top-level "Map" array and returns one entry per element, in file
 * order. Row strings are split on ',' or ';' with parentheses stripped. Numbers are parsed with
 * int.Parse, uint.Parse, or float.Parse with the invariant culture, so a malformed value throws
 * and aborts the whole load. Nothing is cached; each call reads and parses the asset again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using Scripts.Com.Game.Module.PluzzleUI;
using Scripts.Com.Game.Module.StepUI;
using Scripts.Com.Game.Module.RotatePWUI;
using UnityEngine;

namespace Scripts.Com.Game.Module.TurnOverUI
{
    /// <summary>
    /// Holds one turn-over level as a grid of card types, indexed [row, column].
    /// </summary>
    public class MatrixMap
    {

        public int[,] intArray;

        /// <summary>
        /// Expects JSON like {"Map":[{"MapNode":[{"Row":"1,1,2"},{"Row":"2,3,3"}]}]}; that example
        /// yields one 2x3 grid.
        /// </summary>
        public static List<MatrixMap> LoadMatrixMap(string path) 
        {

            List<MatrixMap> array = new List<MatrixMap>();

            // Resources.Load returns null when no asset exists at the path, in which case the next
            // line throws.
            TextAsset text = Resources.Load(path) as TextAsset;

            Dictionary<string, object> dic = Json.Deserialize(text.text) as Dictionary<string, object>;

            List<object> MapList = dic["Map"] as List<object>;

            Dictionary<string, object> dictionary;

            List<object> rowList;

            int row = 0;

            int col = 0;

            int count = 0;

            int k;

            string colString;

            string[] colArray;

            MatrixMap matrixMap = null;

            #region 读取MIniGameMatrix

            foreach (object data in MapList)
            {

                dictionary = (Dictionary<string, object>)data;

                rowList = dictionary["MapNode"] as List<object>;

                // The number of MapNode entries gives the grid height.
                row = rowList.Count;

                count = 0;

                while (count < row)
                {
                    colString = (string)(rowList[count] as Dictionary<string, object>)["Row"];
                    colArray = colString.Split(',');
                    col = colArray.Length;
                    // The first row fixes the grid width; a later row with more values throws
                    // IndexOutOfRangeException, and a row with fewer values leaves zeros in the
                    // trailing cells.
                    if (count == 0)
                    {
                        matrixMap = new MatrixMap();
                        matrixMap.intArray = new int[row, col];
                    }
                    for (k = 0; k < col; k++)
                    {
                        matrixMap.intArray[count, k] = int.Parse(colArray[k]);
                    }
                    count++;
                }

                // An entry whose MapNode list is empty skips the loop and adds the previously
                // built map again, or null if it is the first entry.
                array.Add(matrixMap);
            }
            #endregion
            return array;

        }

        /// <summary>
        /// Uses the same layout as LoadMatrixMap, but each Row string holds ';'-separated cells,
        /// and each entry also carries CanRotate, Type, DistanceX/Y and OffsetX/Y as strings.
        /// </summary>
        public static List<PuzzleMatrix> LoadPluzzleMap(string path)
        {

            List<PuzzleMatrix> array = new List<PuzzleMatrix>();

            TextAsset text = Resources.Load(path) as TextAsset;

            Dictionary<string, object> dic = Json.Deserialize(text.text) as Dictionary<string, object>;

            List<object> MapList = dic["Map"] as List<object>;

            Dictionary<string, object> dictionary;

            List<object> rowList;

            int row = 0;

            int col = 0;

            int count = 0;

            int k;

            string colString;

            string[] colArray;

            string str;

            string[] colStr;

            PuzzleMatrix puzzleMatrix = null;

            PluzzleData pluzzleData=null;  

            #region 读取PluzzleMatrix

            foreach (object data in MapList)
            {

                dictionary = (Dictionary<string, object>)data;

                rowList = dictionary["MapNode"] as List<object>;

                row = rowList.Count;

                count = 0;

                while (count < row)
                {
                    colString = (string)(rowList[count] as Dictionary<string, object>)["Row"];
                    // The column count again comes from the first row of each entry.
                    colArray = colString.Split(';');
                    col = colArray.Length;
                    if (count == 0)
                    {                        
                        puzzleMatrix = new PuzzleMatrix();                       
                        puzzleMatrix.matrixArray = new PluzzleData[row, col];
                    }
                    for (k = 0; k < col; k++)
                    {
                        str = colArray[k];
                        str=str.Replace("(", string.Empty);
                        str=str.Replace(")", string.Empty);
                        pluzzleData = new PluzzleData();
                        // A cell that is empty after removing parentheses, such as "()", is stored
                        // as an object with hasData 0 rather than left null.
                        if (string.IsNullOrEmpty(str))
                        {
                            pluzzleData.hasData = 0;
                        }
                        else
                        {
                            pluzzleData.hasData = 1;
                            // Example: "(a,1,2,3)" becomes pictureName "a", targetRow 1, targetCol
                            // 2 and direction 3; a negative number makes uint.Parse throw.
                            colStr = str.Split(',');
                            pluzzleData.pictureName = colStr[0];
                            pluzzleData.targetRow = uint.Parse(colStr[1]);
                            pluzzleData.targetCol =uint.Parse( colStr[2]);
                            pluzzleData.direction = uint.Parse(colStr[3]);
                        }
                        puzzleMatrix.matrixArray[count, k] = pluzzleData;
                        
                    }
                    count++;
                }

                // bool.Parse accepts "true" or "false" in any letter case.
                puzzleMatrix.canRotate = bool.Parse((string)dictionary["CanRotate"]);               

                puzzleMatrix.type = int.Parse((string)dictionary["Type"]);

                // The invariant culture makes "1.5" parse the same way on devices whose locale
                // uses a comma as the decimal separator.
                puzzleMatrix.distance=new Vector2( float.Parse((string)dictionary["DistanceX"], CultureInfo.InvariantCulture),float.Parse((string)dictionary["DistanceY"], CultureInfo.InvariantCulture));

                puzzleMatrix.offset = new Vector2(float.Parse((string)dictionary["OffsetX"], CultureInfo.InvariantCulture), float.Parse((string)dictionary["OffsetY"], CultureInfo.InvariantCulture));

                array.Add(puzzleMatrix);

            }
            #endregion

            return array;

        }

        /// <summary>
        /// Each entry gives Row, Col, DistanceX, DistanceY and a StepOrder string such as
        /// "(0,1,a);(2,3,b)", which becomes two OrderData values built from (0, 1, "a") and (2, 3,
        /// "b"), in that order.
        /// </summary>
        public static List<StepData> LoadStepData(string path)
        {

            List<StepData> array = new List<StepData>();

            TextAsset text = Resources.Load(path) as TextAsset;

            Dictionary<string, object> dic = Json.Deserialize(text.text) as Dictionary<string, object>;

            List<object> MapList = dic["Map"] as List<object>;

            Dictionary<string, object> dictionary;

            StepData stepData;

            string[] strArray;

            int countLength;

            string orderItem;

            string[] colArray;

            OrderData orderData;

            foreach (object data in MapList)
            {

                stepData = new StepData();

                dictionary = (Dictionary<string, object>)data;

                stepData.row = int.Parse((string)dictionary["Row"]);

                stepData.col = int.Parse((string)dictionary["Col"]);

                // Distances here go through int.Parse, so a value like "1.5" throws.
                stepData.distance.x = int.Parse((string)dictionary["DistanceX"]);

                stepData.distance.y = int.Parse((string)dictionary["DistanceY"]);

                stepData.orderList = new List<OrderData>();

                // A trailing ';' produces an empty item, which fails when its fields are parsed.
                strArray = ((string)dictionary["StepOrder"]).Split(';');

                countLength = strArray.Length;

                #region 关键步骤
                int i = 0;
                for (; i < countLength; i++)
                {

                    orderItem = strArray[i];
                    orderItem=orderItem.Replace("(", string.Empty);
                    orderItem=orderItem.Replace(")", string.Empty);
                    colArray = orderItem.Split(',');
                    orderData = new OrderData(int.Parse(colArray[0]), int.Parse(colArray[1]), colArray[2]);
                    stepData.orderList.Add(orderData);
                }

                #endregion

                array.Add(stepData);

            }

            return array;

        }

        /// <summary>
        /// Each entry holds a "RotatePWGameData" list of layers. Each layer gives Depth, Row, Col,
        /// DistanceX/Y and a LayerGridArray of row objects whose Row string lists ';'-separated
        /// cells of the form "num,spriteName,x|y".
        /// </summary>
        public static List<RotatePWGameData> LoadRotatePWData(string path)
        {

            List<RotatePWGameData> array = new List<RotatePWGameData>();

            TextAsset text = Resources.Load(path) as TextAsset;

            Dictionary<string, object> dic = Json.Deserialize(text.text) as Dictionary<string, object>;

            List<object> MapList = dic["Map"] as List<object>;

            Dictionary<string, object> dictionary;

            List<object> list;

            Dictionary<string, object> rowDic;

            List<object> rowList;

            string[] strArray;

            int countLength;

            int count;

            string str;

            string[] gridFields;

            int length;

            RotatePWGameData rotatePWGameData;

            RotatePWLayer rotatePWLayer;

            RotatePWGrid rotatePWGrid;

            foreach (object item in MapList)
            {
                #region 关键步骤
                rotatePWGameData = new RotatePWGameData();

                rotatePWGameData.rotatePWLayerList = new List<RotatePWLayer>();

                dictionary = (Dictionary<string, object>)item;

                list = (List<object>)dictionary["RotatePWGameData"];

                foreach (var layerData in list)
                {

                    rotatePWLayer = new RotatePWLayer();

                    rowDic = (Dictionary<string, object>)layerData;

                    rotatePWLayer.depth = int.Parse((string)rowDic["Depth"]);

                    rotatePWLayer.row = int.Parse((string)rowDic["Row"]);

                    rotatePWLayer.col = int.Parse((string)rowDic["Col"]);

                    rotatePWLayer.distance =new Vector2( float.Parse((string)rowDic["DistanceX"], CultureInfo.InvariantCulture),float.Parse((string)rowDic["DistanceY"], CultureInfo.InvariantCulture));

                    // The grid is sized from the declared Row and Col, so extra rows or cells in
                    // LayerGridArray throw IndexOutOfRangeException, and missing ones stay null.
                    rotatePWLayer.layerGridArray = new RotatePWGrid[rotatePWLayer.row, rotatePWLayer.col];

                    rowList = (List<object>)rowDic["LayerGridArray"];
                    
                    countLength = rowList.Count;

                    for (count = 0; count < countLength; count++)
                    {

                        // Reuses the entry-level dictionary variable; the entry's own fields were
                        // all read before the layer loop, so overwriting it here does not affect
                        // them.
                        dictionary = (Dictionary<string, object>)rowList[count];

                        str = (string)dictionary["Row"];

                        // Parentheses are removed from the whole row string at once, before it is
                        // split into cells.
                        str=str.Replace("(", string.Empty);

                        str=str.Replace(")", string.Empty);

                        strArray = str.Split(';');

                        length = strArray.Length;

                        for (int r = 0; r < length; r++)
                        {

                            gridFields = strArray[r].Split(',');

                            rotatePWGrid = new RotatePWGrid();

                            rotatePWGrid.num = int.Parse(gridFields[0]);

                            rotatePWGrid.spriteName = gridFields[1];

                            // Example: "3,icon,1.5|-2" gives num 3, spriteName "icon" and
                            // numOffset (1.5, -2).
                            rotatePWGrid.numOffset = new Vector2(float.Parse(gridFields[2].Split('|')[0], CultureInfo.InvariantCulture), float.Parse(gridFields[2].Split('|')[1], CultureInfo.InvariantCulture));

                            rotatePWLayer.layerGridArray[count, r] = rotatePWGrid;

                        }
                    }

                    rotatePWGameData.rotatePWLayerList.Add(rotatePWLayer);
                }
                #endregion

                array.Add(rotatePWGameData);
            }

            return array;

        }


    }

    /// <summary>
    /// View wrapper for one turn-over card: the front sprite shows the card type, and spriteAsk is
    /// the cover that TurnOverData rotates away and back.
    /// </summary>
    public class TurnOverItem : UIParent
    {

        public UISprite sprite;

        public UISprite spriteAsk;

        public TurnOverItem(Transform parent) : base(parent)
        {

            sprite = parent.FindChild("Sprite").GetComponent<UISprite>();

            spriteAsk = parent.FindChild("SpriteAsk").GetComponent<UISprite>();

        }

        public void UpdateUI(int type,bool isTurnOver)
        {

            // Example: type 4 selects the atlas sprite "btn_4".
            sprite.spriteName = "btn_" + type;

            sprite.MakePixelPerfect();

            spriteAsk.MakePixelPerfect();


            // Sizes the click collider to the front sprite so that the whole card face is
            // clickable.
            parent.GetComponent<BoxCollider>().size = new Vector3(sprite.localSize.x,sprite.localSize.y,0);

        }

    }
}
