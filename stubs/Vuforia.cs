// Stand-in for the AR camera (Vuforia): keeps the focus mode it is given. VuforiaBehaviour, on
// the AR camera, starts the camera a second after the scene starts and passes pause and resume
// on to the callbacks registered with VuforiaARController.
using System;
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_NORMAL,
            FOCUS_MODE_CONTINUOUSAUTO
        }

        public static CameraDevice Instance = new CameraDevice();
        public FocusMode focusMode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            focusMode = mode;
            return true;
        }
    }

    public class VuforiaARController
    {
        public static VuforiaARController Instance;
        internal Action started;
        internal Action<bool> paused;

        public void RegisterVuforiaStartedCallback(Action callback)
        {
            started += callback;
        }

        public void RegisterOnPauseCallback(Action<bool> callback)
        {
            paused += callback;
        }
    }

    public class VuforiaBehaviour : MonoBehaviour
    {
        void Awake()
        {
            VuforiaARController.Instance = new VuforiaARController();
        }

        void Start()
        {
            Invoke("StartCamera", 1);
        }

        void StartCamera()
        {
            VuforiaARController.Instance.started?.Invoke();
        }

        void OnApplicationPause(bool pause)
        {
            VuforiaARController.Instance.paused?.Invoke(pause);
        }
    }
}
