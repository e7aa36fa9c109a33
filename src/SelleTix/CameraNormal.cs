/*
 * Lets touch input zoom the main camera and orbit it around a point that sits distance units above
 * the origin. On each GUI event, a two-finger pinch on repaint changes the field of view within 10
 * to 75. A one-finger drag that is not over UI swings the camera around the vertical axis through
 * that point. On every call the camera then turns to face the point. The static firstAction is set
 * by a zoom and cleared by an accepted drag.
 */
using UnityEngine;

namespace SelleTix
{
    public class CameraNormal : MonoBehaviour
    {
        [SerializeField]
        private Camera _mainCamera;
        [SerializeField]
        private float distance;
        public static bool firstAction = false;
        private Event eventCurent;
        void Start()
        {
            // This replaces any camera assigned in the inspector with the camera tagged
            // MainCamera.
            _mainCamera = Camera.main;
            firstAction = false;
        }

        public float ZoomParam()
        {
            firstAction = true;

            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

            // The value is not clamped; fingers moving apart give a negative value, which narrows
            // the field of view and zooms in.
            float difference = prevMagnitude - currentMagnitude;

            return difference;
        }


        public Vector2? RotateParam()
        {
            if (eventCurent != null)
            {
                if (eventCurent.type == EventType.MouseDrag)
                {
                    // A drag longer than a tenth of the screen height in one event is ignored; on
                    // a 1080-pixel screen that means over 108 pixels. The limit uses integer
                    // division.
                    if (eventCurent.delta.magnitude > Screen.height / 10)
                    {
                        return null;
                    }
                    else
                    {
                        firstAction = false;
                        // Y is inverted and both axes are divided by 5, but the caller uses only
                        // x, as degrees of yaw.
                        return new Vector2(eventCurent.delta.x, -eventCurent.delta.y) / 5f;
                    }
                }
            }
            return null;
        }

        void OnGUI()
        {
            eventCurent = Event.current;
            // OnGUI runs for each GUI event; the pinch is applied once a frame, on its repaint.
            if (Input.touchCount == 2 && eventCurent.type == EventType.Repaint)
            {
                _mainCamera.fieldOfView += ZoomParam() * Time.deltaTime;
                _mainCamera.fieldOfView = Mathf.Clamp(_mainCamera.fieldOfView, 10, 75);
            }
            else if (Input.touchCount == 1)
            {
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    Vector2? p = RotateParam();
                    if (p.HasValue)
                    {
                        _mainCamera.transform.RotateAround(Vector3.zero + Vector3.up * distance, Vector3.up, p.Value.x);
                    }
                }
            }
            _mainCamera.transform.LookAt(Vector3.zero + Vector3.up * distance);
        }
    }
}
