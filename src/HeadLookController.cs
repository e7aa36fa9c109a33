using System.Linq;
using UnityEngine;

public class HeadLookController : MonoBehaviour
{
    public BendingSegment[] segments = new BendingSegment[0];
    public NonAffectedJoints[] nonAffectedJoints = new NonAffectedJoints[0];
    // The character's look and up directions, in its own space.
    public Vector3 headLookVector = Vector3.forward;
    public Vector3 headUpVector = Vector3.up;

    public static bool activeEffect = true;

    private Transform[][] chains;
    private Quaternion[] jointRotations;
    // The non-affected joints' rotations before the turn, refilled each frame.
    private Quaternion[] kept;

    void Start()
    {
        chains = new Transform[segments.Length][];
        for (int s = 0; s < segments.Length; s++)
        {
            BendingSegment segment = segments[s];
            Quaternion toParent = Quaternion.Inverse(segment.firstTransform.parent.rotation);
            segment.referenceLookDir = toParent * (transform.rotation * headLookVector.normalized);
            segment.referenceUpDir = toParent * (transform.rotation * headUpVector.normalized);
            segment.chainLength = 1;
            for (Transform t = segment.lastTransform; t != segment.firstTransform; t = t.parent)
                segment.chainLength++;
            chains[s] = Chain(segment);
            segment.origRotations = chains[s].Select(bone => bone.localRotation).ToArray();
        }
        jointRotations = nonAffectedJoints.Select(j => j.joint.localRotation).ToArray();
        kept = new Quaternion[nonAffectedJoints.Length];
    }

    // The segment's bones, from firstTransform to lastTransform.
    static Transform[] Chain(BendingSegment segment)
    {
        Transform[] chain = new Transform[segment.chainLength];
        Transform bone = segment.lastTransform;
        for (int i = chain.Length - 1; i >= 0; i--, bone = bone.parent)
            chain[i] = bone;
        return chain;
    }

    void LateUpdate()
    {
        Camera player = Camera.main;
        if (!activeEffect || player == null)
            return;

        // The bones turn from their pose at Start, so that the turn does not add up frame after frame.
        for (int s = 0; s < segments.Length; s++)
            for (int i = 0; i < chains[s].Length; i++)
                chains[s][i].localRotation = segments[s].origRotations[i];
        for (int i = 0; i < kept.Length; i++)
        {
            nonAffectedJoints[i].joint.localRotation = jointRotations[i];
            kept[i] = nonAffectedJoints[i].joint.rotation;
        }

        for (int s = 0; s < segments.Length; s++)
            Turn(segments[s], chains[s], player.transform.position);

        // Effect 0 keeps a joint's rotation from before the turn, 1 lets it follow.
        for (int i = 0; i < kept.Length; i++)
            nonAffectedJoints[i].joint.rotation = Quaternion.Lerp(kept[i], nonAffectedJoints[i].joint.rotation, nonAffectedJoints[i].effect);
    }

    void Turn(BendingSegment segment, Transform[] chain, Vector3 target)
    {
        Quaternion parent = segment.firstTransform.parent.rotation;
        Vector3 forward = segment.referenceLookDir, up = segment.referenceUpDir, right = Vector3.Cross(up, forward);

        // The target's horizontal and vertical angles from the reference look direction, seen
        // from the last bone, in the space of the chain's parent.
        Vector3 goal = Quaternion.Inverse(parent) * (target - segment.lastTransform.position);
        float x = Vector3.Dot(goal, right), z = Vector3.Dot(goal, forward);
        float angleH = Mathf.Atan2(x, z) * Mathf.Rad2Deg;
        float angleV = Mathf.Atan2(Vector3.Dot(goal, up), Mathf.Sqrt(x * x + z * z)) * Mathf.Rad2Deg;

        float t = Time.deltaTime * segment.responsiveness;
        segment.angleH = Mathf.Lerp(segment.angleH, Bend(segment, angleH), t);
        segment.angleV = Mathf.Lerp(segment.angleV, Bend(segment, angleV), t);

        // The turn, shared equally over the chain's bones.
        Quaternion share = parent * Quaternion.AngleAxis(segment.angleH / chain.Length, up)
            * Quaternion.AngleAxis(-segment.angleV / chain.Length, right) * Quaternion.Inverse(parent);
        foreach (Transform bone in chain)
            bone.rotation = share * bone.rotation;
    }

    // How far the segment bends toward a target seen at angle degrees.
    static float Bend(BendingSegment segment, float angle)
    {
        float beyond = Mathf.Max(0, Mathf.Abs(angle) - segment.thresholdAngleDifference) * Mathf.Sign(angle);
        float bend = Mathf.Clamp(beyond * segment.bendingMultiplier, angle - segment.maxAngleDifference, angle + segment.maxAngleDifference);
        return Mathf.Clamp(bend, -segment.maxBendingAngle, segment.maxBendingAngle);
    }
}
