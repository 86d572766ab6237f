/*
 * Looks up a number pad's digit buttons, delete button and background under a scene node and
 * starts the pad hidden.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.SudokuUI
{
    public class InputNum : UIParent
    {
        public GameObject[] numArray;
        public GameObject Del;
        public GameObject Background;

        public InputNum(Transform parent)
            : base(parent)
        {
            numArray = new GameObject[9];
            // Children are named "1" to "9", so digit 5 is stored at index 4.
            for (int i = 1; i < 10; i++)
            {
                var child = parent.FindChild(i.ToString()).gameObject;
                numArray[i - 1] = child;
            }
            Del = parent.FindChild("X").gameObject;
            SetActive(false);
            Background = parent.FindChild("Background").gameObject;
        }
    }
}
