/*
 * Serializable pair of a joint transform and a float effect value.
 */
using UnityEngine;

[System.Serializable]
public class NonAffectedJoints
{
    public Transform joint;
    public float effect;
}
