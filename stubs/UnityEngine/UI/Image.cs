// Stand-in for Unity UI's Image (UnityEngine.UI): a holder for the sprite shown, its colour and
// fill amount; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Clamped to 0..1 as in the engine.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
