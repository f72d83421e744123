/*
 * The lolipop body starts as a static Rigidbody2D and becomes dynamic when TurnOnGravity is
 * called. It keeps the list of ropes holding it. Stars raise the GameManager count and play the
 * sound for that count, while obstacles and walls destroy every rope and the lolipop. Bubble reads
 * and writes InBubble and Bubble to track capture, and Rope attaches its last link through
 * ConnectRopeEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lolipop : MonoBehaviour
{
    [SerializeField] private float distanceFromChainEnd = 0.6f;
    [SerializeField] private List<RopeHinge> ropes;

    [SerializeField] private List<AudioClip> soundStars;
    [SerializeField] private AudioClip soundBreak;


    private Rigidbody2D rb;
    private UIManager uiManager;

    private GameManager gameManager;

    private bool inBubble; 
    private GameObject omNom;

    private GameObject bubble;

    public bool InBubble { get => inBubble; set => inBubble = value; }
    public GameObject Bubble { get => bubble; set => bubble = value; }

    private void Awake()
    {
        omNom = FindObjectOfType<OmNom>().gameObject;

        uiManager = FindObjectOfType<UIManager>();
        gameManager = FindObjectOfType<GameManager>();

        rb = GetComponent<Rigidbody2D>();
        // The lolipop holds still until TurnOnGravity switches it to Dynamic.
        rb.bodyType = RigidbodyType2D.Static;
    }

    private IEnumerator Gravity()
    {
        yield return new WaitForSeconds(2f);
        rb.bodyType = RigidbodyType2D.Dynamic;
    }

    public void TurnOnGravity()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
    }
    
    public void ConnectRopeEnd(Rigidbody2D endRB)
    {
        HingeJoint2D joint = gameObject.AddComponent<HingeJoint2D>();

        // The anchors are set by hand, joining the lolipop's centre to a point
        // distanceFromChainEnd below the last link's centre (0.6 units by default).
        joint.autoConfigureConnectedAnchor = false;
        joint.connectedBody = endRB;

        joint.anchor = Vector2.zero;
        joint.connectedAnchor = new Vector2(0, -distanceFromChainEnd);

        // JointAngleLimits2D is a struct, so it is copied, edited and assigned back.
        JointAngleLimits2D updatedLimits = joint.limits;
        updatedLimits.min = 0f;
        updatedLimits.max = 0f;

        joint.limits = updatedLimits;
    }

    public void AddRope(RopeHinge rope)
    {
        ropes.Add(rope);
    }

    public void RemoveRope(RopeHinge rope)
    {
        ropes.Remove(rope);
    }

    public List<RopeHinge> GetRopes()
    {
        // This returns the live list, so callers see later adds and removals.
        return ropes;
    }

    public void DestroyRopes()
    {
        foreach (RopeHinge rope in ropes)
        {
            rope.DestroyRope();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Star")
        {
            omNom.GetComponent<Animator>().SetTrigger("collectedStar");
            gameManager.AddStar();

            // Counts above 3 match no case and play no sound; the three cases require soundStars
            // to hold at least three clips.
            switch (gameManager.GetNumberStars())
            {
                case 1:
                    SoundEffectManager.instance.PlaySoundEffect(soundStars[0]);
                    break;
                case 2:
                    SoundEffectManager.instance.PlaySoundEffect(soundStars[1]);
                    break;
                case 3:
                    SoundEffectManager.instance.PlaySoundEffect(soundStars[2]);
                    break;
            }

            Destroy(other.gameObject);
        }

        if(other.tag == "Obstacle")
        {
            SoundEffectManager.instance.PlaySoundEffect(soundBreak);

            DestroyRopes();
            DestroyLolipop();
        }

        if (other.tag == "Wall")
        {
            DestroyRopes();
            DestroyLolipop();
        }
    }

    public void DestroyLolipop()
    {
        omNom.GetComponent<Animator>().SetTrigger("upset");
        Destroy(gameObject);
    }
}
