/*
 * Empty behaviour component; adding it to an object has no effect.
 */
using UnityEngine;

public class VRMouseLook : MonoBehaviour
{}
