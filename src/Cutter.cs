/*
 * Follows the mouse in world space and cuts a rope when its trigger enters a rope link while the
 * left button is held. A cut makes the link's parent RopeHinge destroy the rope, disables that
 * link's hinge and removes the rope from the lolipop's list. IsCut prevents the same rope from
 * being cut twice.
 */
using UnityEngine;

public class Cutter : MonoBehaviour
{
    private void Update()
    {
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Links flagged with UncutLink are never cut.
        if (other.tag == "Link" && Input.GetMouseButton(0) && 
            other.gameObject.GetComponent<Link>().UncutLink == false)
        {
            CutRope(other);
        }

    }

    private void CutRope(Collider2D other)
    {
        RopeHinge ropeHinge = other.transform.parent.gameObject.GetComponent<RopeHinge>();

        if (!ropeHinge.IsCut)
        {
            ropeHinge.DestroyRope();            
            // Disabling the touched link's hinge breaks its joint to the body it hangs from.
            other.gameObject.GetComponent<HingeJoint2D>().enabled = false;
            
            ropeHinge.GetLolipop().RemoveRope(ropeHinge);
        }
    }

    private void CutWithRaycast()
    {
        if (Input.GetMouseButton(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(
                Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.collider != null && hit.collider.tag == "Link")
            {
                RopeHinge ropeHinge = hit.collider.transform.parent.gameObject.GetComponent<RopeHinge>();
                
                if(!ropeHinge.IsCut)
                {
                    hit.collider.gameObject.GetComponent<HingeJoint2D>().enabled = false;

                    ropeHinge.GetLolipop().RemoveRope(ropeHinge);
                    ropeHinge.DestroyRope();
                }                                    
            }
        }
    }
}
