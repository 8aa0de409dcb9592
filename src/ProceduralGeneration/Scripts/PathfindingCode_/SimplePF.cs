/*
 * Steers a MovementV3 toward target with four raycasts rather than a grid. Each Update casts rays
 * left, right and up for the first hit, and down for all hits, then draws them. It then picks a
 * horizontal move and a possible jump from the target's offset and which rays hit.
 */
using System.Collections;
using UnityEngine;

public class SimplePF : MonoBehaviour
{
    [SerializeField] private float rangeL, rangeR, rangeU, rangeD;
    [SerializeField] LayerMask layerMask = 1 << 9;
    RaycastHit2D rayHitL, rayHitR, rayHitU;
    RaycastHit2D[] rayHitD;
    MovementV3 movement;
    public Transform target;

    private void Start()
    {
        movement = GetComponent<MovementV3>();
    }

    private void Update()
    {
        ShootRays();
        DrawRays();
        FindTarget();
    }

    private void ShootRays()
    {
        rayHitL = Physics2D.Raycast(transform.position, new Vector2(-1, 0), rangeL, layerMask);
        rayHitR = Physics2D.Raycast(transform.position, new Vector2(1, 0), rangeR, layerMask);
        rayHitU = Physics2D.Raycast(transform.position, new Vector2(0, 1), rangeU, layerMask);
        rayHitD = Physics2D.RaycastAll(transform.position, new Vector2(0, -1), rangeD, layerMask);
    }

    private void DrawRays()
    {
        Debug.DrawRay(transform.position, new Vector2(-rangeL, 0), Color.cyan);
        Debug.DrawRay(transform.position, new Vector2(rangeR, 0), Color.cyan);
        Debug.DrawRay(transform.position, new Vector2(0, rangeU), Color.cyan);
        Debug.DrawRay(transform.position, new Vector2(0, -rangeD), Color.cyan);
    }

    private void FindTarget()
    {
        // Without a target, no movement call is made this frame.
        if (!target)
        {
            return;
        }

        Vector2 dir = target.position - transform.position;

        CheckLR(dir);

        CheckUp(dir);
    }

    private void CheckLR(Vector2 dir)
    {
        // When the target is below, move toward its side even if a side ray hits. A dir.x of 0
        // counts as right.
        if (dir.y < 0)
        {
            if (dir.x >= 0)
            {
                movement.MoveLR(1);
                return;
            }
            else if (dir.x < 0)
            {
                movement.MoveLR(-1);
                return;
            }
        }
        else
        {
            // When the target is level or above, move only past a 0.5 dead zone and only if that
            // side's ray hit nothing. A RaycastHit2D reads false when no collider was hit.
            if (dir.x > 0.5f && !rayHitR)
            {
                movement.MoveLR(1);
                return;
            }
            else if (dir.x < -0.5f && !rayHitL)
            {
                movement.MoveLR(-1);
                return;
            }
        }

    }

    private void CheckUp(Vector2 dir)
    {
        // With something overhead, jump only if it is not tagged Wall, and then only if the target
        // is over 0.5 above or a side ray is blocked.
        if (rayHitU)
        {
            if (dir.y > 0.5f && !rayHitU.transform.CompareTag("Wall"))
            {
                movement.Jump();
                return;
            }
            else if (!rayHitU.transform.CompareTag("Wall") && (rayHitR || rayHitL))
            {
                movement.Jump();
                return;
            }
        }
        else if (dir.y > 0.5f)
        {
            // With nothing overhead, jump when the target is more than 0.5 above.
            movement.Jump();
        }
    }

    /// <summary>
    /// Runs once per frame until stopped. pointA and pointB never change, so each frame makes the
    /// same choice: move horizontally toward B, or jump only when the x offset is about zero and B
    /// is higher.
    /// </summary>
    private IEnumerator MoveCoroutine(Vector2 pointA, Vector2 pointB, MovementV3 movement)
    {
        while (true)
        {
            Vector2 dir = pointB - pointA;
            if (!Mathf.Approximately(dir.x, 0))
            {
                movement.MoveLR((int)Mathf.Sign(dir.x));
            }
            else if (!Mathf.Approximately(dir.y, 0) && dir.y > 0)
            {
                movement.Jump();
            }
            yield return null;
        }
    }
}
