// Stand-in for Unity UI's Image (UnityEngine.UI): a holder for the sprite shown and its colour;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}
