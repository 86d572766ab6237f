/*
 * Ties the sudoku view and game types to the mini-game controller and loads the view from the
 * prefab path in URL.
 */
using UnityEngine;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module.SudokuUI
{
    public class SudokuUIControler : MiniGameControler<SudokuUIView, SudokuGame>
    {
        public override string URL { get { return "UIPrefabs/SudokuUI/SudokuUIPanel"; } }

        public SudokuUIControler()
        {
        }

        protected override void LoadView()
        {
            LoadUrl(URL);
        }
    }
}
