/*
 * Holds one serializable sample of a line: a position, a frame of up, tangent, bitangent and
 * normal vectors, a distance and a collision flag. New points get world-axis defaults. Copies take
 * every field except the collision flag, which always starts false.
 */
using UnityEngine;

[System.Serializable]
public class LinePoint {
    [SerializeField] public Vector3 Position;
    [SerializeField] public Vector3 UpDirection;
    [SerializeField] public Vector3 BiTangent;
    [SerializeField] public Vector3 Tangent;
    [SerializeField] public Vector3 Normal;
    [SerializeField] public float Distance;
    [SerializeField] public bool CollisionIsDetected;

    //Constructor
    public LinePoint() {
        this.Position = Vector3.zero;
        this.UpDirection = Vector3.up;
        this.Tangent = Vector3.forward;
        this.BiTangent = Vector3.right;
        this.Normal = Vector3.up;

        this.Distance = 0f;
        this.CollisionIsDetected = false;
    }

    /// <summary>
    /// Only position and up come from the arguments; tangent, bitangent and normal keep the
    /// world-axis defaults whatever UpDir is.
    /// </summary>
    public LinePoint(Vector3 Pos, Vector3 UpDir)
    {
        this.Position = Pos;
        this.UpDirection = UpDir;
        this.Tangent = Vector3.forward;
        this.BiTangent = Vector3.right;
        this.Normal = Vector3.up;

        this.Distance = 0f;
        this.CollisionIsDetected = false;
    }

    public LinePoint(LinePoint Target) {
        this.Position = Target.Position;
        this.UpDirection = Target.UpDirection;
        this.Tangent = Target.Tangent;
        this.BiTangent = Target.BiTangent;
        this.Normal = Target.Normal;

        this.Distance = Target.Distance;
        // The collision flag is reset rather than copied, so a copy never inherits a detected
        // collision.
        this.CollisionIsDetected = false;
    }

    /// <summary>
    /// Vector3 is a struct, so the returned point shares no state with this one.
    /// </summary>
    public LinePoint CreateNewInstance(){
        return new LinePoint(this);
	}
}
