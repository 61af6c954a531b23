using UnityEngine;

namespace Games.Game_1_2_1_12
{
    public class GameboardPanel : GamePanel
    {
        public Color SuccessColor { get { throw new System.NotImplementedException(); } }
        public Color FailedColor { get { throw new System.NotImplementedException(); } }
        public ObjectsPool LinesPool { get { throw new System.NotImplementedException(); } }
        public float Scales { get { throw new System.NotImplementedException(); } }

        public event System.Action<UIItem> ChooseItemEvent;

        public void SetScale(bool alternate)
        {
            throw new System.NotImplementedException();
        }
    }
}
