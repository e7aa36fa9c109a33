/*
 * Holds, as a serializable inspector block, the settings for a chain of transforms from first to
 * last, plus internal working values such as angles, reference directions and original rotations.
 */
using UnityEngine;


[System.Serializable]
public class BendingSegment
{
    public Transform firstTransform;
    public Transform lastTransform;
    public float bendingMultiplier = 0.6f;
    public float maxAngleDifference = 30.0f;
    public float maxBendingAngle = 80.0f;
    public float thresholdAngleDifference;
    public float responsiveness = 5.0f;

    internal float angleH;
    internal float angleV;
    internal Vector3 dirUp;
    internal Vector3 referenceLookDir;
    internal Vector3 referenceUpDir;
    internal int chainLength;

    internal Quaternion[] origRotations;

}
