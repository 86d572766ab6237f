/*
 * Runs a rotating-password mini game. It loads the map file and, for the chosen map, builds one
 * LayerItem per layer, and each layer lays out a grid of RotatePWItem cells showing sprites and
 * digits. Tapping any cell spins its layer in 9-degree steps. At each multiple of 90 degrees, the
 * layer casts a ray from each visible digit toward the camera and joins the digits whose rays hit
 * no collider into a string. It passes that string to RotatePWGame.OnClick, which calls OnSuccess
 * when it equals the level's password. Layer depth sets both draw order and z offset, so layers
 * stack as overlapping sheets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module;
using Scripts.Com.Game.Module.TurnOverUI;
using Scripts.Com.Game.Module.GameCenter;
using Scripts.Com.Game.Vo;
namespace Scripts.Com.Game.Module.RotatePWUI
{
    public class RotatePWGame : MiniGame
    {
        public Vector2 startPoint;
        public Vector2 distance;

        GameObject prefabs;
        List<RotatePWGameData> rotatePWGameDataList;
        GameObject layerPrefabs;

        private int row = 7;
        private int col = 7;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="parent"></param>
        public RotatePWGame(Transform parent, ViewData viewData)
            : base(parent, viewData)
        {
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/RotatePWUI/RotatePWItem") as GameObject;
            layerPrefabs = ResMgr.instance.LocalLoad("UIPrefabs/RotatePWUI/LayerItem") as GameObject;
        }


        /// <summary>
        /// 加载地图
        /// </summary>
        public RotatePWGameData LoadMap()
        {  
            // The whole map file is parsed on every call, and mapIndex picks one map from it. An
            // index past the end of the list throws.
            rotatePWGameDataList = MatrixMap.LoadRotatePWData("zh_CN/Datas/MiniGameMap/RotatePWMap");
            return rotatePWGameDataList[viewData.mapIndex];  
           
        }

        public override void Initialize()
        {
            // Clears earlier children first so that re-running Initialize does not stack duplicate
            // layers.
            UIComman.Clear(parent.transform, true);
            RotatePWGameData rotatePWGameData = LoadMap();
            RotatePWLayer rotatePWLayer = rotatePWGameData.rotatePWLayerList[0];
            int layerNum = rotatePWGameData.rotatePWLayerList.Count;
            GameObject go;
            LayerItem layerItem;
            for (int i = 0; i < layerNum; i++)
            {
                go = NGUITools.AddChild(this.parent, layerPrefabs);
               layerItem = new LayerItem(rotatePWGameData.rotatePWLayerList[i], prefabs, go.transform);
               // The back-reference lets the layer report its read-out digits to OnClick.
               layerItem.rotatePWGame = this;
            }
        }

        /// <summary>
        /// 层转完一格时读出的未遮挡数字等于密码即成功
        /// </summary>
        public void OnClick(string outNum)
        {
            // The comparison is an exact string match against the level's num, and it is ignored
            // while gameState is 1.
            if (gameState != 1 && outNum == viewData.staticViewVo.num)
            {
                OnSuccess(viewData);
            }
        }


        public override void RelaseResource()
        {
        }

        public override void ReInitialize()
        {
        }



    }

    /// <summary>
    /// 层对象
    /// </summary>
    public class LayerItem : UIParent
    {
        public int row;
        public int col;
        public RotatePWItem[,] rotatePWItemArray;
        GameObject prefabs;
        TimerEvent timerEvent;
        public RotatePWGame rotatePWGame;
        public LayerItem(RotatePWLayer rotatePWLayer, GameObject prefabs, Transform parent)
            : base(parent)
        {
            this.prefabs = prefabs;
           InitLayer(rotatePWLayer, this.parent.gameObject);
            // The list is created after InitLayer because only CalculateNum uses it, and that runs
            // when a rotation completes.
            intVectorList = new List<Scripts.Com.Game.Module.PluzzleUI.IntVector>();
        }

        /// <summary>
        /// 初始化层级
        /// </summary>
        /// <param name="rotatePWLayer">层级数据</param>
        /// <param name="layerParent">父节点</param>
        public void InitLayer(RotatePWLayer rotatePWLayer, GameObject layerParent)
        {
            
            row = rotatePWLayer.row;
            col = rotatePWLayer.col;
            Vector2 distancei = rotatePWLayer.distance;
            // Centres the grid on the layer. For example, with 7 columns, 7 rows and a spacing of
            // 100, x runs from -300 to 300 and y from 300 down to -300.
            Vector2 startpoint = new Vector2(-((col - 1) * 1.0f / 2) * distancei.x,
              (((row - 1) * 1.0f) / 2) * distancei.y);
            row = rotatePWLayer.row;
            col = rotatePWLayer.col;
            rotatePWItemArray = new RotatePWItem[row, col];
            GameObject go;
            for (int i = 0; i < this.row; i++)
            {
                for (int j = 0; j < this.col; j++)
                {
                    go = NGUITools.AddChild(layerParent, prefabs);
                    // Each cell is named "row|column", for example "2|5".
                    go.name = i.ToString() + "|" + j.ToString();
                    go.transform.localPosition = new Vector3(startpoint.x + distancei.x * j,
                        -distancei.y * i + startpoint.y, 0);
                    rotatePWItemArray[i, j] = new RotatePWItem(go.transform);
                    rotatePWItemArray[i, j].Update(rotatePWLayer.layerGridArray[i, j]);
                    rotatePWItemArray[i, j].SetDepth(rotatePWLayer.depth);
                    // Every cell in a layer starts a rotation of that same layer.
                    UIEventListener.Get(rotatePWItemArray[i, j].parent).onClick += OnClick;
                }
            }
            // Each depth step moves the layer 10 units back on z, so depth 3 sits at z minus 30.
            this.localPosition = new Vector3(this.localPosition.x,
                this.localPosition.y, this.localPosition.z - 10 * rotatePWLayer.depth);
        }




        /// <summary>
        /// 块点击回调
        /// </summary>
        public void OnClick(GameObject go)
        {
            // Each tap starts a timer that calls Rotate. Rotate adds 9 degrees per call, so ten
            // calls make the 90-degree step that Rotate checks for.
            timerEvent=TimeMgr.instance.InvokeFunction(10, 50, 50, Rotate);
        }

        /// <summary>
        /// 每次转9度，转满一格（90度）后读出未遮挡数字
        /// </summary>
        void Rotate()
        {
            this.parent.transform.Rotate(new Vector3(0, 0, 9));
            // Rounding absorbs float drift. For example, 89.9998 + 0.5 truncates to 90, which
            // passes the check, and a full turn wrapping to 0 passes too.
            if ((int)(this.parent.transform.localEulerAngles.z + 0.5f) % 90 == 0)
                rotatePWGame.OnClick(GetOutNum());
        }

        List<Scripts.Com.Game.Module.PluzzleUI.IntVector> intVectorList;
        public void CalculateNum()
        {
            intVectorList.Clear();
            Camera camera = UICamera.currentCamera;
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    // Hidden labels, those with num -1, never count toward the password.
                    if (rotatePWItemArray[i, j].Label.enabled == false)
                    {
                        continue;
                    }
                  
                    // Maps the label's world position to screen space, then to the world point on
                    // the camera's near plane. The ray runs from the label toward that point.
                    Vector3 screenV = UICamera.currentCamera.WorldToScreenPoint(rotatePWItemArray[i, j].Label.transform.position);
                    screenV = camera.ViewportToWorldPoint(new Vector3(screenV.x / Screen.width, screenV.y / Screen.height, camera.nearClipPlane));
                    Ray ray = new Ray(rotatePWItemArray[i, j].Label.transform.position, screenV-rotatePWItemArray[i, j].Label.transform.position);
                    RaycastHit[] hits = Physics.RaycastAll(ray);
                    // A digit counts only when the ray hits no collider at all.
                    if (hits.Length == 0)
                    {
                        intVectorList.Add(new Scripts.Com.Game.Module.PluzzleUI.IntVector(i, j));
                    }
                }
            }
        }

        public string GetOutNum()
        {
            CalculateNum();
            string description = string.Empty;
            int count=intVectorList.Count;

            // Digits are joined in grid order, row first and then column, not in their on-screen
            // order after rotation. For example, unobstructed cells (0,2)=4 and (1,0)=7 give "47".
            for (int i = 0; i < count; i++)
            {
                description += rotatePWItemArray[intVectorList[i].x, intVectorList[i].y].Label.text;
            }
            return description;
        }
    }

    /// <summary>
    /// 表格对象
    /// </summary>
    public class RotatePWItem : UIParent
    {
        public UISprite mySprite;
        public UILabel Label;
        private UIWidget widget;

        public RotatePWItem(Transform parent)
            : base(parent)
        {
            mySprite = parent.FindChild("Sprite").GetComponent<UISprite>();
            Label = parent.FindChild("Label").GetComponent<UILabel>();
            widget = parent.GetComponent<UIWidget>();
        }

        /// <summary>
        /// 根据数据刷新表格
        /// </summary>
        /// <param name="rotatePWGrid"></param>
        public void Update(RotatePWGrid rotatePWGrid)
        {
            // A spriteName of "-1" hides the sprite, and a num of -1 hides the label.
            mySprite.enabled = rotatePWGrid.spriteName != "-1";
            mySprite.spriteName = rotatePWGrid.spriteName;
            Label.enabled = rotatePWGrid.num != -1;
            Label.text = rotatePWGrid.num.ToString();
            // The offset is added to the label's current local position.
            Label.transform.localPosition = new Vector3(Label.transform.localPosition.x + rotatePWGrid.numOffset.x,
                Label.transform.localPosition.y + rotatePWGrid.numOffset.y, 0);
        }



        /// <summary>
        /// 设置显示层级
        /// </summary>
        /// <param name="depth"></param>
        public void SetDepth(int depth)
        {
            // The label sits 5 above its own layer's sprite and below the next layer. For example,
            // depth 2 gives 20 for the sprite and widget, 25 for the label, and 30 for a depth-3
            // layer.
            mySprite.depth = depth * 10;
            Label.depth = depth * 10 + 5;
            widget.depth = depth * 10;
        }
    }

    /// <summary>
    /// 地图数据
    /// </summary>
    public class RotatePWGameData
    {
        public List<RotatePWLayer> rotatePWLayerList;
    }

    public class RotatePWLayer
    {
        public int depth;
        public int row;
        public int col;
        /// <summary>
        /// Spacing between cell centres, with x for columns and y for rows.
        /// </summary>
        public Vector2 distance;
        /// <summary>
        /// Indexed [row, col], so it must be at least row by col in size.
        /// </summary>
        public RotatePWGrid[,] layerGridArray;

    }

    public class RotatePWGrid
    {
        public int num;
        public string spriteName;
        /// <summary>
        /// Shifts the digit label away from its prefab position within the cell.
        /// </summary>
        public Vector2 numOffset;
    }





}
