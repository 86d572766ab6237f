/*
 * Holds the puzzle's data and per-tile view. PuzzleMatrix is one loaded map entry, and
 * PluzzleMatrix wraps its 2D PluzzleData array and answers swap and win queries. PluzzleItem draws
 * one PluzzleData as a rotated sprite, and PluzzleData packs target row, target column and
 * direction into one uint.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace Scripts.Com.Game.Module.PluzzleUI
{
    /// <summary>
    /// 拼图数据实体
    /// </summary>
	public class PuzzleMatrix
	{

        //矩阵数据
        public PluzzleData[,] matrixArray;
        /**
         * 是否允许旋转，移动
         * */
        public bool canRotate;
        /**
         * 间距
         * */
        public Vector2 distance;
        /**
         * 距离偏移量
         * */
        public Vector2 offset;
        /**
         * 类型
         * */
        public int type;
	}
    /// <summary>
    /// 一个拼图实体
    /// </summary>
	public class PluzzleItem : UIParent
	{
        //图片
        public UISprite picture;

        public PluzzleItem(Transform parent)
            : base(parent)
		{

			// The tile's own UISprite on the given transform is the picture.
			picture = parent.GetComponent<UISprite>();
		}

        /// <summary>
        /// Blank cells (hasData 0) show the "RankNone" sprite. MakePixelPerfect resizes the sprite
        /// first so the BoxCollider, set from picture width and height, matches the drawn size;
        /// direction 2 gives z = -180.
        /// </summary>
        public void Update(PluzzleData pluzzleData)
        {
            if (pluzzleData.hasData == 0)
            {

                picture.spriteName = "RankNone";
            }
            else
            {
                picture.spriteName = pluzzleData.pictureName;
            }

            picture.MakePixelPerfect();
            //设置方向并更新碰撞宽度高度
            parent.transform.eulerAngles = new Vector3(0, 0, -90 * pluzzleData.direction);
            parent.GetComponent<BoxCollider>().size = new Vector3(picture.width, picture.height, 0);

        }



	}

    /// <summary>
    /// 拼图矩阵
    /// </summary>
    public class PluzzleMatrix
    {
        /// <summary>
        /// This is the same array the matrix was given, not a copy; Swap changes it in place.
        /// </summary>
        public readonly PluzzleData[,] pluzzleDataMatrix;
        public readonly PluzzleData[,] targetDataMatrix;

        public readonly int row;
        public readonly int col;


        /// <summary>
        /// True when tiles are moved by swapping; it selects both the drag handling in PluzzleGame
        /// and the win test in IsSuccess.
        /// </summary>
        public readonly bool moveAble;

        public PluzzleMatrix(PluzzleData[,] pluzzleDataMatrix,bool moveAble)
        {
            this.pluzzleDataMatrix = pluzzleDataMatrix;

            row = pluzzleDataMatrix.GetLength(0);
            col = pluzzleDataMatrix.GetLength(1);

            this.targetDataMatrix = targetDataMatrix;

            this.moveAble = moveAble;
        }


        /// <summary>
        /// A swap is allowed when at least one of the two cells is blank, including when both are
        /// blank.
        /// </summary>
        public bool CanSwap(IntVector indexA, IntVector indexB)
        {
            if (pluzzleDataMatrix[indexA.x, indexA.y].hasData == 0 ||
                pluzzleDataMatrix[indexB.x, indexB.y].hasData == 0)
                return true;
            return false;
        }


        public void Swap(IntVector indexA, IntVector indexB)
        {
            PluzzleData tmp = pluzzleDataMatrix[indexA.x, indexA.y];
            pluzzleDataMatrix[indexA.x, indexA.y] = pluzzleDataMatrix[indexB.x, indexB.y];
            pluzzleDataMatrix[indexB.x, indexB.y] = tmp;

        }


        /// <summary>
        /// Swap maps are won when every non-blank tile sits at its targetRow and targetCol with
        /// direction 0; blanks can be anywhere. Rotating maps are won when every cell, blank or
        /// not, has direction 0, wherever it is.
        /// </summary>
        public bool IsSuccess()
        {

            if (moveAble)
            {
                for (int i = 0; i < row; ++i)
                {
                    for (int j = 0; j < col; ++j)
                    {
                        if (pluzzleDataMatrix[i, j].hasData == 0)
                            continue;

                        if ((pluzzleDataMatrix[i, j].targetRow != i) ||
                        pluzzleDataMatrix[i, j].targetCol != j ||
                        pluzzleDataMatrix[i, j].direction != 0)
                            return false;

                    }
                }
                return true;
            }
            else
            {//不能旋转需要检测每一个地方的方向

                for (int i = 0; i < row; ++i)
                {
                    for (int j = 0; j < col; ++j)
                    {
                        if (pluzzleDataMatrix[i, j].direction != 0)
                            return false;
                    }
                }
                return true;
            }



        }


    }

    /// <summary>
    /// 拼图数据结构
    /// </summary>
    public class PluzzleData
    {
        /// <summary>
        /// Sprite name looked up in the map's atlas.
        /// </summary>
        public string pictureName;
        /**
         * 这里应该由0表示移除,1表示添加
         * */
        public uint hasData = 0;

        /// <summary>
        /// col[0~10]  row[0~10] dir[0: 0度;1:90度;2:180度,3:270度]
        /// </summary>
        uint state = 0;

        //目标行
        public uint targetRow
        {
            get
            {
                // Target row lives in bits 16-23 of state.
                return (this.state & 0xff0000) >> 16;
            }
            set
            {
                // The OR sets all eight field bits, then the AND with the shifted value (and ones
                // elsewhere) keeps only value's low 8 bits. Setting 3 leaves 0x03 in bits 16-23
                // and the other bits unchanged, while 256 stores 0.
                this.state = (this.state | 0xff0000) & ((value << 16) | 0xff00ffff);
            }
        }
        //目标列
        public uint targetCol
        {
            get
            {
                // Target column lives in bits 8-15 of state.
                return (this.state & 0xff00) >> 8;
            }
            set
            {
                this.state = (this.state | 0xff00) & ((value << 8) | 0xffff00ff);
            }

        }
        //方向 0~3
        public uint direction
        {
            get
            {
                // Direction lives in bits 0-7; PluzzleGame keeps it within 0-3 by taking it modulo
                // 4.
                return (this.state & 0xff);
            }
            set
            {
                this.state = (this.state | 0xff) & (value | 0xffffff00);
            }
        }
    }

}
