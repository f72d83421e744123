/*
 * Attaches a rope to the lolipop the first time it enters a circular trigger area. Start sizes the
 * CircleCollider2D and the dotted-line sprite from radiusArea, and isBind makes the trigger build
 * the rope only once.
 */
using UnityEngine;

public class AutoRope : RopeHinge
{
    [SerializeField] private float radiusArea;
    [SerializeField] private GameObject dottedLineSprite;
    [SerializeField] private AudioClip soundGet;

    private bool isBind;

    private void Start()
    {
        isBind = false;

        GetComponent<CircleCollider2D>().radius = radiusArea;

        lolipop = FindAnyObjectByType<Lolipop>().gameObject;

        dottedLineSprite.transform.localScale = new Vector3(0.1f * radiusArea, 0.1f * radiusArea);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Lolipop" && !isBind)
        {
            SoundEffectManager.instance.PlaySoundEffect(soundGet);

            isBind = true;

            GenerateRope();

            // A lolipop already floating in a bubble has its ropes' mass off, so the new rope is
            // switched to match.
            if (lolipop.GetComponent<Lolipop>().InBubble)
            {
                TurnOffMass();
            }
        }
    }
}
