using UnityEngine;

// Told by ButtonTestings which button was clicked.
public class GameManager : Singleton<GameManager>
{
    public void onButtonClicked(string ButtonName)
    {
        Debug.Log("Button clicked: " + ButtonName);
    }
}
