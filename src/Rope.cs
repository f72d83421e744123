/*
 * Builds a chain of numberLinks link instances under this object at Start, each hinged to the
 * previous body starting from the hook, and attaches the last link to the lolipop.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    [SerializeField] private Rigidbody2D hook;
    [SerializeField] private GameObject linkPrefab;
    [SerializeField] private GameObject lolipop;
    [SerializeField] private int numberLinks = 7;

    private void Start()
    {
        GenerateRope();
    }

    private void GenerateRope()
    {
        Rigidbody2D previousRB = hook;

        for (int i = 0; i < numberLinks; i++)
        {
            GameObject link =
                Instantiate(linkPrefab, transform);

            link.GetComponent<HingeJoint2D>().connectedBody = previousRB;

            previousRB = link.GetComponent<Rigidbody2D>();
        }

        // With numberLinks set to 0, the lolipop is hinged directly to the hook.
        lolipop.GetComponent<Lolipop>().ConnectRopeEnd(previousRB);
    }
}
