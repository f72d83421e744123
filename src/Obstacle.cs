using UnityEngine;

/// <summary>
/// Ping-pongs between start and end when isMoving; otherwise stays where placed.
/// </summary>
public class Obstacle : MonoBehaviour
{
    [SerializeField] private Vector2 start;
    [SerializeField] private Vector2 end;
    [SerializeField] private float speed;
    [SerializeField] private bool isMoving;

    private Vector2 target;

    private void Start()
    {
        if (isMoving)
        {
            transform.position = start;
            // Target starts at start, so the first arrival flips it to end.
            target = start;
        }
    }

    private void Update()
    {
        if (isMoving)
        {
            float step = speed * Time.deltaTime;

            // MoveTowards lands exactly on the target, so this exact-arrival check does trigger.
            if (Vector2.Distance(transform.position, target) > float.Epsilon)
            {
                transform.position = Vector2.MoveTowards(transform.position, target, step);
            }
            else
            {
                if (target == start)
                {
                    target = end;
                }
                else
                {
                    target = start;
                }
            }
        }
    }
}
