/*
 * Walks the character spawned by CloneEri to the point on a collider that was tapped through the
 * target camera. Tap and ChangePostion both raycast from the mouse position and store the hit
 * point. Update then moves and turns the character toward that point each frame. It picks the
 * speed and animation from the remaining distance and returns to a random standing action on
 * arrival.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class PlanTrackAr : MonoBehaviour
{
    const float SPEED_WALK = 1f;
    [SerializeField]
    private Camera _cameraTarget;
    [SerializeField]
    private CloneEri cloneEri;
    Transform eri;
    /// <summary>
    /// Until the first hit, this is the origin, so the character heads there.
    /// </summary>
    private Vector3 targetPosition;
    private bool _stopMoving;
    private float speedMoving;

    private void Start()
    {
        // Needs cloneEri.character to exist already when Start runs.
        eri = cloneEri.character.transform;
    }

    public void Tap()
    {
        getRaycast(Input.mousePosition);
    }

    public void ChangePostion()
    {
        getRaycast(Input.mousePosition);
    }


    private void getRaycast(Vector3 pos)
    {
        Ray ray = _cameraTarget.ScreenPointToRay(pos);

        RaycastHit hit;

        // A ray that hits nothing leaves the previous target in place.
        if (Physics.Raycast(ray, out hit))
        {
            targetPosition = hit.point;
        }
    }


    private void Update()
    {
        if (eri == null)
        {
            return;
        }

        if (!_cameraTarget.gameObject.activeSelf)
            return;

        // A squared distance under 0.1 means within about 0.32 units; the standing action starts
        // only once, when the speed falls from nonzero to 0.
        if (Vector3.SqrMagnitude(eri.position - targetPosition) < 0.1f)
        {
            if (speedMoving == 0)
                return;
            cloneEri.PlayRandStanAction();
            speedMoving = 0;
        }
        else if (Vector3.Distance(eri.position, targetPosition) > 2)
        {
            // Beyond 2 units the character uses speed 2 and action 12, and nearer than that speed
            // 1 and action 11; the animation restarts only when the speed band changes.
            if (speedMoving != 2)
            {
                speedMoving = 2;
                cloneEri.animatorController.Play("start");
                cloneEri.PlayAction(12);
            }
        }
        else
        {
            if (speedMoving != 1)
            {
                speedMoving = 1;
                cloneEri.animatorController.Play("start");
                cloneEri.PlayAction(11);
            }
        }
        // Each step is deltaTime × SPEED_WALK × speedMoving, so 0.02 s at speed 2 moves 0.04
        // units.
        eri.position = Vector3.MoveTowards(eri.position, targetPosition, Time.deltaTime * SPEED_WALK * speedMoving);
        eri.rotation = Quaternion.Lerp(eri.rotation, Quaternion.LookRotation(targetPosition - eri.position), Time.deltaTime * 10f);
    }
}
