/*
 * Runs a 4x4 number-merging game inside a mini-game panel. Number2048 holds the grid and the move
 * rules; this class creates one labelled cell per grid slot, turns swipes on a drag collider or
 * W/A/S/D key releases into moves, and redraws every cell after each move. The grid's end event
 * becomes success or failure. Initialize must run before any input, because number2048 is created
 * there.
 */
using UnityEngine;
using Scripts.Com.Game.Module.PluzzleUI;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.NumberGameUI
{
    public class NumberGame : MiniGame
    {
        private GameObject prefabs;
        /// <summary>
        /// Distance between neighbouring cells in local units: x across columns, y across rows.
        /// </summary>
        public IntVector distance = new IntVector(100, 100);
        public Number2048 number2048;
        /// <summary>
        /// Indexed [row, column] to match number2048.matrixData.
        /// </summary>
        public NumberGameItem[,] numeberItemArray;
        /// <summary>
        /// Local position of the top-left cell, chosen so the grid is centred on the parent.
        /// </summary>
        public Vector2 startPoint;
        private GameObject DragCollider;
        public NumberGame(Transform parent, TurnOverUI.ViewData viewData)
            : base(parent, viewData)
        {
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/NumberGameUI/NumberGameItem") as GameObject;
            // Clears the parent so cells from an earlier game do not remain.
            UIComman.Clear(parent, true);
            // The drag collider is a sibling of the grid parent, so it is found through
            // parent.parent.
            DragCollider = parent.parent.FindChild("DragCollider").gameObject;
            UIEventListener.Get(DragCollider).onDrag += DragColiderOnDrag;
            UIEventListener.Get(DragCollider).onPress += DragColiderOnPress;
        }

        public void OnEndGameEvent(bool isSuccess)
        {
            // A repeated success report is ignored once gameState is 1, so OnSuccess fires only
            // once.
            if (isSuccess && gameState == 1) return;
            if (isSuccess)
            {
                gameState = 1;
                OnSuccess(viewData);
            }
            else
            {
                gameState = 2;
                OnFailed();
            }
        }
        /// <summary>
        /// Sum of all drag movement since the last press.
        /// </summary>
        Vector2 dragDelta;
        public void DragColiderOnPress(GameObject go, bool press)
        {
            if (press)
            {
                // A new press starts a fresh swipe.
                dragDelta = Vector2.zero;
            }
            else
            {
                // Short swipes are ignored: a total drag of (3, 3) has length about 4.24 and does
                // nothing.
                if (dragDelta.magnitude > 5)
                {
                    // Horizontal wins only when strictly larger; a drag of (10, -10) ties, counts
                    // as vertical and moves down.
                    if (Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y))
                    {
                        if (dragDelta.x > 0)
                        {
                            number2048.MoveRight();
                            UpdateUI();
                        }
                        else
                        {
                            number2048.MoveLeft();
                            UpdateUI();
                        }
                    }
                    else
                    {
                        if (dragDelta.y > 0)
                        {
                            number2048.MoveUp();
                            UpdateUI();
                        }
                        else
                        {
                            number2048.MoveDown();
                            UpdateUI();
                        }
                    }
                }
            }
        }

        public void DragColiderOnDrag(GameObject go, Vector2 delta)
        {
            dragDelta += delta;
        }

        /// <summary>
        /// Checks key releases each time it is called; keys released in the same frame each apply a
        /// move, in W, S, A, D order.
        /// </summary>
        public void Update()
        {

            if (Input.GetKeyUp(KeyCode.W))
            {
                number2048.MoveUp();
                UpdateUI();
            }
            if (Input.GetKeyUp(KeyCode.S))
            {
                number2048.MoveDown();
                UpdateUI();
            }
            if (Input.GetKeyUp(KeyCode.A))
            {
                number2048.MoveLeft();
                UpdateUI();
            }
            if (Input.GetKeyUp(KeyCode.D))
            {
                number2048.MoveRight();
                UpdateUI();
            }
        }

        public override void Initialize()
        {
            // Marks the game as running again.
            gameState = 0;
            number2048 = new Number2048(4, 4);
            number2048.endGameEvent = OnEndGameEvent;
            numeberItemArray = new NumberGameItem[number2048.row, number2048.col];
            // For a 4x4 grid with spacing 100: x = -1.5 * 100 = -150 and y = 1.5 * 100 = 150, so
            // cells run from (-150, 150) to (150, -150).
            startPoint = new Vector2(-((number2048.col - 1) / 2f) * distance.x, (number2048.row - 1) / 2f * distance.y);

            for (int i = 0; i < number2048.row; i++)
            {
                for (int j = 0; j < number2048.col; j++)
                {
                    GameObject go = NGUITools.AddChild(parent, prefabs);
                    // Each cell object is named "row|column".
                    go.name = i.ToString() + "|" + j.ToString();
                    // Columns step right and rows step down: cell [1, 2] sits at (-150 + 200, 150
                    // - 100) = (50, 50).
                    go.transform.localPosition = new Vector3(startPoint.x + distance.x * j, -distance.y * i + startPoint.y, 0);
                    numeberItemArray[i, j] = new NumberGameItem(go.transform);
                    numeberItemArray[i, j].SetNum(number2048.matrixData[i, j]);
                }
            }
        }

        public override void ReInitialize()
        {
            // Rebuilds the cell objects from the existing grid without creating a new Number2048,
            // so the board keeps its numbers.
            UIComman.Clear(parent.transform, true);
            for (int i = 0; i < number2048.row; i++)
            {
                for (int j = 0; j < number2048.col; j++)
                {
                    GameObject go = NGUITools.AddChild(parent, prefabs);
                    go.name = i.ToString() + "|" + j.ToString();
                    go.transform.localPosition = new Vector3(startPoint.x + distance.x * j, -distance.y * i + startPoint.y, 0);
                    numeberItemArray[i, j] = new NumberGameItem(go.transform);
                    numeberItemArray[i, j].SetNum(number2048.matrixData[i, j]);
                }
            }
        }

        public override void RelaseResource()
        {
            UIComman.Clear(parent.transform, true);
        }

        public override void Dispose()
        {
            // Detaches both handlers so the collider stops calling into this game.
            UIEventListener.Get(DragCollider).onDrag -= DragColiderOnDrag;
            UIEventListener.Get(DragCollider).onPress -= DragColiderOnPress;
            base.Dispose();
        }

        public void UpdateUI()
        {
            for (int i = 0; i < number2048.row; i++)
            {
                for (int j = 0; j < number2048.col; j++)
                {
                    numeberItemArray[i, j].SetNum(number2048.matrixData[i, j]);
                }
            }
        }
    }

    public class NumberGameItem : UIParent
    {
        private UILabel Label;
        public NumberGameItem(Transform parent) : base(parent)
        {
            Label = parent.FindChild("Label").GetComponent<UILabel>();
        }

        public void SetNum(int num)
        {
            // Empty slots are stored as 0 and shown blank.
            if (num == 0)
            {
                Label.text = string.Empty;
            }
            else
            {
                Label.text = num.ToString();
            }
        }
    }
}
