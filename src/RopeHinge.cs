/*
 * Builds a chain of hinge-linked rope segments between the lollipop object and this object, then
 * lets other code soften, stiffen or dissolve that chain. Generate runs as a coroutine from Start:
 * it registers the rope with the Lolipop, spawns the links one at a time (each hinged to the body
 * before it), hinges the last link back to this object, and sets a maximum-distance joint that
 * keeps the lollipop within rope length. All spawned link bodies are collected in links, which
 * TurnOffMass, TurnOnMass, StabilizeMass and DestroyRope then walk. DestroyRope releases the
 * distance joint, drops the links under full gravity, plays a break sound and fades out and
 * destroys every link.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RopeHinge : MonoBehaviour
{
    /// <summary>
    /// How many links Generate spawns, and the multiplier for the distance-joint length at the end
    /// of Generate.
    /// </summary>
    [SerializeField] private int numberLinks = 7;
    [SerializeField] private Rigidbody2D hook;
    [SerializeField] private GameObject linkPrefab_1;
    [SerializeField] private GameObject linkPrefab_2;
    /// <summary>
    /// Seconds waited after each link is spawned, so the rope grows over several frames instead of
    /// appearing at once.
    /// </summary>
    [SerializeField] private float delayGenerateLinks;
    [SerializeField] protected GameObject lolipop;

    /// <summary>
    /// Degrees around the z axis; each link is spawned rotated by angleBind - 180, so 90 gives -90
    /// degrees.
    /// </summary>
    [SerializeField] private float angleBind;
    [SerializeField] private float radiusLolipopAnchor;
    /// <summary>
    /// Local offset along the link's y axis for its hinge points: +offsetAnchor on its own end,
    /// -offsetAnchor on the previous link's end.
    /// </summary>
    [SerializeField] private float offsetAnchor;
    /// <summary>
    /// Length allowed per link; the distance joint's maximum distance is this times numberLinks.
    /// </summary>
    [SerializeField] private float lengthDistanceJoint;

    [SerializeField] private float stabilizeMassLink;
    [SerializeField] private List<AudioClip> soundsBreak;
    /// <summary>
    /// Filled by Generate in spawn order, first link nearest the lollipop.
    /// </summary>
    [SerializeField] private List<Rigidbody2D> links;
    [SerializeField] private bool isCut;
    /// <summary>
    /// Holds a single mass value, the mass of the last link TurnOffMass read, which TurnOnMass
    /// later writes back to every link.
    /// </summary>
    private float linkMass;

    /// <summary>
    /// The setter ignores the assigned value and always stores true, so once set the flag stays
    /// set.
    /// </summary>
    public bool IsCut { get => isCut; set => isCut = true; }

    private void Awake()
    {
        // Replaces any lollipop assigned in the Inspector with the Lolipop found in the scene;
        // Awake runs before Start, so Generate always sees this reference.
        lolipop = FindAnyObjectByType<Lolipop>().gameObject;
    }

    private void Start()
    {
        GenerateRope();
    }

    protected void GenerateRope()
    {
        StartCoroutine(Generate());
    }

    protected IEnumerator Generate()
    {
        // The rope registers itself with the Lolipop before any link exists.
        lolipop.GetComponent<Lolipop>().AddRope(this);

        // previousRB is the body the next link hinges to: the lollipop for the first link, then
        // each newly spawned link.
        Rigidbody2D previousRB = lolipop.GetComponent<Rigidbody2D>();
        GameObject linkPrefab = linkPrefab_1;
        // counter drives the prefab pattern traced at the end of the loop body.
        int counter = 0;
        for (int i = 0; i < numberLinks; i++)
        {
            // Each link is spawned at the previous body's position and parented to this object, so
            // the joints pull it into place on the following physics steps.
            GameObject link = Instantiate(linkPrefab, previousRB.position,
                                                            Quaternion.AngleAxis(angleBind - 180, Vector3.forward),
                                                                                    transform);

            Link linkScript = link.GetComponent<Link>();

            HingeJoint2D hinge = link.GetComponent<HingeJoint2D>();
            hinge.connectedBody = previousRB;
            // The link's own hinge point sits at +offsetAnchor on its y axis.
            hinge.anchor = new Vector2(0, offsetAnchor);



            // The first link is pinned at the lollipop's origin with both angle limits at 0, so it
            // cannot swing relative to the lollipop.
            if (i == 0)
            {
                hinge.connectedAnchor = Vector2.zero;
                JointAngleLimits2D limits = hinge.limits;
                limits.min = 0;
                limits.max = 0;
                hinge.limits = limits;
            }
            else
            {
                // Later links hook onto the opposite end (-offsetAnchor) of the previous link,
                // joining the chain end to end.
                hinge.connectedAnchor = new Vector2(0, -offsetAnchor);

                // Links 1 to 3 are limited to ±15 degrees, stiffening the rope near the lollipop;
                // links from index 4 keep the prefab's limits.
                if (i < 4)
                {
                    JointAngleLimits2D limits = hinge.limits;
                    limits.min = -15;
                    limits.max = 15;
                    hinge.limits = limits;
                }
            }

            // Links with index 0 to 7 are marked uncuttable; with the default 7 links every link
            // is, and only an index of 8 or more is marked cuttable.
            if (i < 8)
            {
                linkScript.UncutLink = true;
            }
            else
            {
                linkScript.UncutLink = false;
            }


            // The new link becomes the anchor for the next one and is recorded in links.
            previousRB = link.GetComponent<Rigidbody2D>();
            links.Add(previousRB);



            // Trace from counter 0: links 0 to 3 use linkPrefab_1 (when counter reaches 3 the next
            // prefab becomes linkPrefab_2), links 4 to 7 use linkPrefab_2, and at counter 7 it
            // resets, so the rope repeats four of each.
            if (counter == 7)
            {
                counter = 0;
                linkPrefab = linkPrefab_1;
            }
            else
            {
                if (counter == 3)
                {
                    linkPrefab = linkPrefab_2;
                }
                counter++;
            }

            // Waiting between links lets each one settle under its joint before the next is
            // attached.
            yield return new WaitForSeconds(delayGenerateLinks);
        }

        // The last link receives an extra hinge that ties the rope's far end to this object's
        // Rigidbody2D.
        HingeJoint2D lastHinge = previousRB.gameObject.AddComponent<HingeJoint2D>();
        lastHinge.connectedBody = GetComponent<Rigidbody2D>();
        // Auto-configuration is turned off so the explicit anchors below are kept: the link's
        // -offsetAnchor end meets this object's origin.
        lastHinge.autoConfigureConnectedAnchor = false;

        lastHinge.anchor = new Vector2(0, -offsetAnchor);
        lastHinge.connectedAnchor = Vector2.zero;

        // The distance joint on this object connects to the lollipop with maxDistanceOnly, so it
        // limits only how far apart they get; for example 0.5 per link times 7 links allows 3.5
        // units.
        if (lolipop != null)
        {
            var disJoint = GetComponent<DistanceJoint2D>();
            disJoint.connectedBody = lolipop.GetComponent<Rigidbody2D>();
            disJoint.autoConfigureDistance = false;
            disJoint.maxDistanceOnly = true;
            disJoint.distance = lengthDistanceJoint * numberLinks;
        }
    }

    /// <summary>
    /// Alternative builder: chains links from hook with default joint anchors, uses the same
    /// four-and-four prefab pattern and hands the last link to the Lolipop via ConnectRopeEnd
    /// instead of adding a hinge here.
    /// </summary>
    private IEnumerator GenerateRope_Brackeys()
    {
        Rigidbody2D previousRb = hook;
        GameObject linkPrefab = linkPrefab_1;

        int counter = 0;
        for (int i = 0; i < numberLinks; i++)
        {
            GameObject link = Instantiate(linkPrefab, transform);
            link.GetComponent<HingeJoint2D>().connectedBody = previousRb;
            previousRb = link.GetComponent<Rigidbody2D>();

            if (counter == 7)
            {
                counter = 0;
                linkPrefab = linkPrefab_1;
            }
            else
            {
                if (counter == 3)
                {
                    linkPrefab = linkPrefab_2;
                }
                counter++;
            }


            yield return new WaitForSeconds(0.001f);
        }

        lolipop.GetComponent<Lolipop>().ConnectRopeEnd(previousRb);
    }

    public void DisableDisJoint()
    {
        // Turning off the distance joint removes the length limit between this object and the
        // lollipop, leaving only the hinge chain.
        GetComponent<DistanceJoint2D>().enabled = false;
    }

    public Lolipop GetLolipop()
    {
        return lolipop.GetComponent<Lolipop>();
    }

    public void TurnOffMass()
    {
        foreach (Rigidbody2D link in links)
        {
            // linkMass is overwritten on each pass, so it ends up holding the last link's original
            // mass; every link is then set to mass 0.3 and gravity scale 0.1.
            linkMass = link.mass;
            link.mass = 0.3f;
            link.gravityScale = 0.1f;
        }
    }

    /// <summary>
    /// Writes that single saved mass back to all links; gravity scale stays at 0.1.
    /// </summary>
    public void TurnOnMass()
    {
        foreach (Rigidbody2D link in links)
        {
            link.mass = linkMass;
            link.gravityScale = 0.1f;
        }
    }

    /// <summary>
    /// Sets every link to stabilizeMassLink and full gravity, so they hang or fall with normal
    /// weight.
    /// </summary>
    public void StabilizeMass()
    {
        foreach (Rigidbody2D link in links)
        {
            link.mass = stabilizeMassLink;
            link.gravityScale = 1;
        }
    }

    public void DestroyRope()
    {
        // Order matters: the rope is flagged cut and the length limit released before the links
        // are made heavy and faded.
        IsCut = true;
        DisableDisJoint();
        StabilizeMass();
        // Random.Range with integers excludes the upper bound, so the index is 0 to Count - 1;
        // soundsBreak needs at least one clip.
        SoundEffectManager.instance.
            PlaySoundEffect(soundsBreak[Random.Range(0, soundsBreak.Count)]);
        foreach (Rigidbody2D link in links)
        {
            StartCoroutine(Fade(link));
        }
    }

    /// <summary>
    /// Lowers the link's sprite alpha by 0.05 every 0.1 seconds, about twenty steps or roughly two
    /// seconds, then destroys the link object.
    /// </summary>
    protected IEnumerator Fade(Rigidbody2D link)
    {
        SpriteRenderer sr = link.gameObject.GetComponent<SpriteRenderer>();
        Color c = sr.color;
        for (float alpha = 1f; alpha >= 0; alpha -= 0.05f)
        {
            c.a = alpha;
            sr.color = c;

            yield return new WaitForSeconds(0.1f);
        }
        // Destroy runs only after the loop ends, so the link keeps colliding while it fades.
        Destroy(link.gameObject);
    }
}
