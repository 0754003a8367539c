/*
 * Flies the object in an arc to a target object or a fixed point. A coroutine, each frame, aims
 * the object at the target, tilts it upward by an angle that shrinks as it closes in, then steps
 * it forward. The starting tilt is the angle between up or down and the start-to-target vector,
 * capped at 60 degrees, and it scales by the remaining distance divided by the starting distance.
 * The path therefore bends early and straightens near the end. Close to the target, onPreTerminal
 * fires every frame. On arrival, movement stops and the object is either deactivated (when
 * autoDestroy is set) or onTerminal is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TALTATOR {
public class ParabolaMove : Mover
{
    public GameObject target;
    float distanceToTarget;
    float sign;
    float angle;
    float speed = 5;
    bool move = true;

    private void Start()
    {
    }

    public void Move(GameObject target, float speed)
    {
        move = true;
        this.speed = speed;
        this.target = target;
        distanceToTarget = Vector3.Distance(transform.position, target.transform.position);

        if (transform.position.y <= target.transform.position.y)
        {
            // With the start at or below the target the angle is measured from Vector3.down,
            // otherwise from up. A start directly below the target gives 0, meaning no arc; a
            // start level with it gives 90, which is capped to 60.
            this.sign = -1;
        }
        else
        {
            this.sign = 1;
        }

        // The object's z is snapped to the target's z so the arc lies in the target's x-y plane.
        transform.position = new Vector3(transform.position.x, transform.position.y, this.target.transform.position.z);

        angle = Vector3.Angle(Vector3.up * sign, transform.position - this.target.transform.position);

        StartCoroutine(Shoot());
    }

    public void Move(Vector3 position, float speed)
    {
        move = true;
        this.speed = speed;
        distanceToTarget = Vector3.Distance(transform.position, position);

        if (transform.position.y <= position.y)
        {
            this.sign = -1;
        }
        else
        {
            this.sign = 1;
        }

        // The point is lifted to the object's own height, so the vector is horizontal and the
        // angle is always 90 (capped to 60 later). The one exception is when the object is already
        // directly above or below the point.
        var point = new Vector3(position.x, transform.position.y, position.z);
        angle = Vector3.Angle(Vector3.up * sign, transform.position - point);

        StartCoroutine(Shoot(position));
    }

    void Update()
    {

    }

    IEnumerator Shoot()
    {
        while (move)
        {
            Vector3 targetPos = target.transform.position;

            transform.forward = targetPos - transform.position;

            float limitAngle = Mathf.Min(this.angle, 60);
            // Example: starting 10 away, now 5 away, with limitAngle 60, the tilt is 30. The ratio
            // is capped at 1 so drifting farther out never tilts past the limit.
            float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * limitAngle;
            float angle2 = Mathf.Clamp(angle * -1, -limitAngle, limitAngle);

            // The tilt is negated, and a negative rotation about local x pitches the nose up,
            // which lifts the path into an arc.
            transform.rotation = transform.rotation * Quaternion.Euler(angle2, 0, 0);

            float dis = (this.target.transform.position - this.transform.position).sqrMagnitude;
            // The offset is squared here, so 0.25 means within 0.5 units. The callback fires on
            // every frame spent inside that range, not just once.
            if (dis < 0.25f && onPreTerminal != null)
            {
                onPreTerminal();
            }

            // Arrival is at 0.2 units, since squared distance 0.04 equals 0.2 squared.
            if (dis < (0.2f * 0.2f))
            {
                move = false;
                if (autoDestroy)
                {
                    // With autoDestroy set, the object is only deactivated and onTerminal is not
                    // called.
                    gameObject.SetActive(false);
                }
                else
                {
                    if (onTerminal != null)
                    {
                        onTerminal();
                    }
                }
            }
            transform.Translate(Vector3.forward.normalized * Mathf.Min(speed * Time.deltaTime, dis));

            yield return null;
        }
    }

    IEnumerator Shoot(Vector3 position)
    {
        while (move)
        {
            Vector3 targetPos = position;

            transform.forward = targetPos - transform.position;
            
            float limitAngle = Mathf.Min(this.angle, 60);
            float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * limitAngle;
            float angle2 = Mathf.Clamp(angle * -1, -limitAngle, limitAngle);

            transform.rotation = transform.rotation * Quaternion.Euler(angle2, 0, 0);

            // This overload uses the true distance, so the thresholds are 0.2 units for
            // pre-terminal and 0.1 units for arrival.
            float dis = Vector3.Distance(transform.position, position);
            if (dis < 0.2f && onPreTerminal != null)
            {
                onPreTerminal();
            }

            if (dis < 0.1f)
            {
                move = false;
                if (autoDestroy)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    if (onTerminal != null)
                    {
                        onTerminal();
                    }
                }
            }
            // Translate moves in local space, so the step follows the tilted forward axis. The
            // step is capped at the remaining distance so the object does not fly past the point.
            transform.Translate(Vector3.forward.normalized * Mathf.Min(speed * Time.deltaTime, dis));

            yield return null;
        }
    }

    private void OnGUI()
    {
    }
}
}
