/*
 * Captures the lolipop in a floating bubble and later releases it. On the first trigger contact
 * with a free lolipop, the bubble saves the lolipop's mass and gravity scale and then follows it
 * each frame. It damps the lolipop's velocity in a short coroutine, applies the bubble mass and
 * gravity scale, and switches off mass on every attached rope. BurstBubble reverses these steps,
 * while a bubble touching an already bubbled lolipop just pops.
 */
using System.Collections;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    private GameObject lolipop;
    private Rigidbody2D lolipopRb;
    private Lolipop lolipopScript;

    [SerializeField] private float massLolipopBubble;
    [SerializeField] private float antigravityScale;
    [SerializeField] private bool isTouched;
    [SerializeField] private int slowdownIterations;

    [SerializeField] private AudioClip soundCollected;
    [SerializeField] private AudioClip soundBreak;

    private float currentMassLolipop;
    private float currentGravityScale;

    private void Start()
    {
        lolipop = FindObjectOfType<Lolipop>().gameObject;
        lolipopScript = lolipop.GetComponent<Lolipop>();
        lolipopRb = lolipop.GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (isTouched)
        {
            if (lolipop != null)
            {
                transform.position = lolipop.transform.position;
            }
            else
            {
                // If the lolipop is destroyed while captured, the bubble removes itself too.
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Lolipop")
        {
            if (lolipop.GetComponent<Lolipop>().InBubble && lolipopScript.Bubble != gameObject)
            {
                SoundEffectManager.instance.PlaySoundEffect(soundBreak);
                Destroy(gameObject);
            }
            else if(!lolipop.GetComponent<Lolipop>().InBubble)
            {
                SoundEffectManager.instance.PlaySoundEffect(soundCollected);

                lolipopScript.InBubble = true;
                lolipopScript.Bubble = gameObject;

                // These are saved before StopMovement overwrites them, so BurstBubble can restore
                // the original values.
                currentMassLolipop = lolipopRb.mass;
                currentGravityScale = lolipopRb.gravityScale;

                isTouched = true;

                StartCoroutine(StopMovement());

                foreach (var rope in lolipop.GetComponent<Lolipop>().GetRopes())
                {
                    rope.TurnOffMass();
                }
            }                       
        }
    }
  
    public void DestroyBubble()
    {
        SoundEffectManager.instance.PlaySoundEffect(soundBreak);
        Destroy(gameObject);
    }

    public void BurstBubble()
    {
        // Only a bubble that captured the lolipop has saved values to restore; an untouched bubble
        // ignores the call.
        if (isTouched)
        {
            SoundEffectManager.instance.PlaySoundEffect(soundBreak);

            lolipopRb.gravityScale = currentGravityScale;
            lolipopRb.mass = currentMassLolipop;

            lolipop.GetComponent<Lolipop>().InBubble = false;

            foreach (var rope in lolipop.GetComponent<Lolipop>().GetRopes())
            {
                rope.TurnOnMass();
            }

            Destroy(gameObject);
        }
    }

    private IEnumerator StopMovement()
    {
        Vector2 velocityRb = lolipopRb.velocity;

        for (int i = 0; i < slowdownIterations; i++)
        {
            yield return new WaitForSeconds(0.02f);

            // Each step scales the captured velocity rather than the current one. The factor is 1
            // at i = 0 and about 0.37 at i = 5, so the slowdown spans slowdownIterations * 0.02 s.
            lolipopRb.velocity = velocityRb * Mathf.Exp(-0.2f * i);
        }

        lolipopRb.mass = massLolipopBubble;
        lolipopRb.gravityScale = antigravityScale;
    }
}
