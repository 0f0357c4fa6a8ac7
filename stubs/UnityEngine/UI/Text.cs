// Stand-in for Unity UI's Text (UnityEngine.UI): a holder for the string shown and its size
// settings; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string m_Text = "";
        int m_FontSize = 14;
        bool m_ResizeTextForBestFit;
        int m_ResizeTextMaxSize = 40;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return m_ResizeTextForBestFit; }
            set { m_ResizeTextForBestFit = value; }
        }

        public int resizeTextMaxSize
        {
            get { return m_ResizeTextMaxSize; }
            set { m_ResizeTextMaxSize = value; }
        }
    }
}
