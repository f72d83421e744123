/*
 * Builds a chain of spring-jointed links from hook and hands its last link to the Lolipop, all
 * within Start. Links alternate between two prefabs and are stored in links, which TurnOffMass and
 * FadeEffect later walk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RopeSpring : MonoBehaviour
{
    [SerializeField] private int numberLinks = 7;
    [SerializeField] private Rigidbody2D hook;
    [SerializeField] private GameObject linkPrefab_1;
    [SerializeField] private GameObject linkPrefab_2;
    [SerializeField] private GameObject lolipop;

    [SerializeField] private List<Rigidbody2D> links;

    private void Start()
    {
        GenerateRope();
    }

    private void GenerateRope()
    {
        // Each link's spring connects to the body before it, starting at hook.
        Rigidbody2D previousRb = hook;
        GameObject linkPrefab = linkPrefab_1;

        for (int i = 0; i < numberLinks; i++)
        {
            GameObject link = Instantiate(linkPrefab, transform);
            link.GetComponent<SpringJoint2D>().connectedBody = previousRb;
            previousRb = link.GetComponent<Rigidbody2D>();
            links.Add(previousRb);

            // Toggling after every spawn alternates the prefabs: 1, 2, 1, 2 and so on.
            if (linkPrefab == linkPrefab_1)
            {
                linkPrefab = linkPrefab_2;
            }
            else
            {
                linkPrefab = linkPrefab_1;
            }
        }

        // The Lolipop receives the last link as the rope's end.
        lolipop.GetComponent<Lolipop>().ConnectRopeEnd(previousRb);
    }

    public void TurnOffMass()
    {
        foreach (Rigidbody2D link in links)
        {
            // Sets every link's mass to 1.
            link.mass = 1;
        }
    }

    /// <summary>
    /// Starts one fade coroutine per link; all fades run in parallel.
    /// </summary>
    public void FadeEffect()
    {
        foreach (Rigidbody2D link in links)
        {
            StartCoroutine(Fade(link));
        }
    }

    /// <summary>
    /// Steps the sprite alpha down by 0.05 every 0.1 seconds to about zero; the link object stays
    /// in the scene afterwards, only transparent.
    /// </summary>
    private IEnumerator Fade(Rigidbody2D link)
    {
        SpriteRenderer sr = link.gameObject.GetComponent<SpriteRenderer>();
        Color c = sr.color;
        for (float alpha = 1f; alpha >= 0; alpha -= 0.05f)
        {
            c.a = alpha;
            sr.color = c;

            yield return new WaitForSeconds(0.1f);
        }
    }
}
