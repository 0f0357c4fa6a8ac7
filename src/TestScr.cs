/*
 * Logs a fixed test message when xtest is called; Start and Update are empty.
 */
using UnityEngine;

public class TestScr : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void xtest()
    {
        Debug.Log("teeeeeeeeeest");
    }
    
}
