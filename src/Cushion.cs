/*
 * Plays a short pump effect on click. It shows the first child and sets the animator's IsTouched
 * flag, then a coroutine hides the child after 0.035 s, clears the flag 0.065 s later and plays a
 * random pump sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cushion : MonoBehaviour
{
    [SerializeField] private List<AudioClip> soundsPump;
    private Animator animator;
    private Coroutine coroutine;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void CushionClick()
    {
        // A click during a running effect stops the old coroutine so the timings restart from
        // zero.
        if (animator.GetBool("IsTouched") == true)
        {
            animator.SetBool("IsTouched", false);

            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }

        transform.GetChild(0).gameObject.SetActive(true);
        animator.SetBool("IsTouched", true);

        coroutine = StartCoroutine(StopWind());
    }

    private IEnumerator StopWind()
    {
        yield return new WaitForSeconds(0.035f);

        transform.GetChild(0).gameObject.SetActive(false);

        yield return new WaitForSeconds(0.065f);

        animator.SetBool("IsTouched", false);

        // Random.Range with int arguments excludes the upper bound, so every clip can be picked;
        // the list must not be empty.
        SoundEffectManager.instance.PlaySoundEffect(
            soundsPump[Random.Range(0, soundsPump.Count)]);
    }
}
