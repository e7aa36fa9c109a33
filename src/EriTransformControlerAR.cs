/*
 * Scales the character spawned by CloneEri with a two-finger pinch, looking the character up in
 * OnGUI until it exists. ZoomParam compares the finger gap in this frame with the gap in the last
 * one. That result shrinks or grows the scale, which is then held between 1 and 10.
 */
using UnityEngine;

[RequireComponent(typeof(CloneEri))]
public class EriTransformControlerAR : MonoBehaviour
{
    private Transform eri;
    private Event eventCurent;

    private void Init()
    {
        GameObject g = GetComponent<CloneEri>().character;
        if (g != null)
            eri = g.transform;
    }

    /// <summary>
    /// The result is positive when the fingers close and is clamped to -1..1; a gap going from 200
    /// to 150 pixels gives 50, which becomes 1.
    /// </summary>
    public float ZoomParam()
    {
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);

        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

        float difference = prevMagnitude - currentMagnitude;
        return Mathf.Clamp(difference, -1, 1);
    }

    void OnGUI()
    {
        if (eri == null)
            Init();
        eventCurent = Event.current;
        // OnGUI runs for each GUI event; the pinch is applied once a frame, on its repaint.
        if (Input.touchCount == 2 && eventCurent.type == EventType.Repaint)
        {
            Vector3 scale = eri.localScale;
            // Because the value is subtracted, spreading the fingers (a negative value) enlarges
            // the model.
            scale -= Vector3.one * ZoomParam() * Time.deltaTime;
            eri.localScale = Vector3.Slerp(eri.localScale, scale, Time.deltaTime);

            // Only x is checked, and either bound resets all three axes to a uniform scale.
            if (eri.localScale.x < 1)
            {
                eri.localScale = Vector3.one;
            }

            if (eri.localScale.x > 10)
            {
                eri.localScale = Vector3.one * 10;
            }
        }
    }
}
