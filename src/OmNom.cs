/*
 * Controls the character that eats the lolipop. Each frame it sets the animator's isNear flag when
 * the lolipop is within 1.85 units. When the lolipop enters its trigger, it starts the eating
 * animation, removes the ropes, makes the lolipop kinematic and pops any bubble holding it. It
 * then pulls the lolipop into its mouth while shrinking and fading it, and finally destroys it.
 * The public methods let outside callers play its clips, open the result menu or restart the
 * level.
 */
using System.Collections;
using UnityEngine;

public class OmNom : MonoBehaviour
{
    private GameManager gameManager;
    private Animator animator;

    [SerializeField] private bool isNear;

    [SerializeField] private AudioClip soundChewing;
    [SerializeField] private AudioClip soundClose;
    [SerializeField] private AudioClip soundOpen;
    [SerializeField] private AudioClip soundUpset;

    private GameObject lolipop;
    private Lolipop lolipopScript;

    public bool IsNear { get => isNear; set => isNear = value; }

    private void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        animator = GetComponent<Animator>();

        lolipop = FindObjectOfType<Lolipop>().gameObject;
        lolipopScript = lolipop.GetComponent<Lolipop>();
    }

    private void Update()
    {
        // A destroyed lolipop compares equal to null, which stops the distance checks.
        if(lolipop != null)
        {
            if (Vector2.Distance(transform.position, lolipop.transform.position) < 1.85f)
            {
                animator.SetBool("isNear", true);
                isNear = true;
            }
            else
            {
                animator.SetBool("isNear", false);
                isNear = false;
            }
        }
    }

    public void PlaySoundOpenMouth()
    {
        SoundEffectManager.instance.PlaySoundEffect(soundOpen);
    }

    public void PlaySoundCloseMouth()
    {
        SoundEffectManager.instance.PlaySoundEffect(soundClose);
    }

    public void PlaySoundChewing()
    {
        SoundEffectManager.instance.PlaySoundEffect(soundChewing);
    }

    public void PlaySoundUpset()
    {
        SoundEffectManager.instance.PlaySoundEffect(soundUpset);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Lolipop")
        {
            animator.SetBool("isNear", true);
            animator.SetTrigger("inMouth");

            lolipopScript.DestroyRopes();
            // Kinematic keeps physics from moving the lolipop, so the coroutine alone controls its
            // position.
            lolipop.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

            if(lolipopScript.InBubble)
            {
                lolipopScript.Bubble.GetComponent<Bubble>().DestroyBubble();
            }

            StartCoroutine(AnimationIngestion());
        }
    }

    public void Winning()
    {
        gameManager.TurnOnResultMenu();
    }

    #region techniques

    public void RestartLevelGameManager()
    {
        gameManager.RestartLevel();
    }

    private IEnumerator AnimationIngestion()
    {
        float dist = Vector2.Distance(lolipop.transform.position, transform.position);
        // step is computed once, from the starting distance and the first frame's deltaTime. At
        // distance 2 and 60 fps it is 3 * 2 * 0.0167 = 0.1 units per frame, so arrival takes about
        // 20 frames.
        float step = 3 * dist * Time.deltaTime;

        SpriteRenderer sr = lolipop.GetComponent<SpriteRenderer>();

        Color c = sr.color;
        float alpha = 1;

        while (dist > 0.01f)
        {
            lolipop.transform.position = Vector2.MoveTowards(
                lolipop.transform.position, transform.position, step);

            dist = Vector2.Distance(lolipop.transform.position, transform.position);

            // The scale shrinks by 2% per frame, so after 20 frames it is about 0.67 of the
            // starting size.
            lolipop.transform.localScale *= 0.98f;

            c.a = alpha;
            sr.color = c;

            if (alpha + 0.01f >= 0)
            {
                alpha -= 0.01f;
            }

            yield return null;
        }

        LolipopFade();
    }

    public void LolipopFade()
    {
        Destroy(lolipop.gameObject);
    }
    #endregion
}
