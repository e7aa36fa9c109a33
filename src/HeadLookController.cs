using UnityEngine;

public class HeadLookController : MonoBehaviour
{
    public static bool activeEffect = true;
}
