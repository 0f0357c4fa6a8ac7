// Stand-in for Unity UI's Graphic (UnityEngine.UI): the base of Text and Image. A holder: it keeps
// its colour and answers it back; nothing is drawn. Like the engine's UI components it is a
// MonoBehaviour, so GetComponents<MonoBehaviour>() finds it and `enabled` switches it.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
