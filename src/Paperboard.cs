/*
 * Looks up the Animator on the assigned OmNom object at Start and stores it.
 */
using UnityEngine;

public class Paperboard : MonoBehaviour
{
    [SerializeField] private GameObject OmNom;

    private Animator omNomAnimator;

    private void Start()
    {
        omNomAnimator = OmNom.GetComponent<Animator>();
    }
}
