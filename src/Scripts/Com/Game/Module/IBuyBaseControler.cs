using UnityEngine;
namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// Lets views close their controller without knowing its generic type.
    /// </summary>
    public interface IBuyBaseControler
    {
        void CloseInGame();
        void OpenInGame(int type);
    }
}
