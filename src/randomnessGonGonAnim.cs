using System.Collections.Generic;
using UnityEngine;

public class randomnessGonGonAnim : MonoBehaviour
{

    public List<Animator> animGonGons;
	// Use this for initialization
	void Start ()
    {
        foreach (Animator g in animGonGons)
        {
            float Speed = Random.Range(0.5f,1.5f);
            g.speed = Speed;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
