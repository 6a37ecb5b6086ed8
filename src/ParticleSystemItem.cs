/*
 * At start, sets this object's particle renderer to sorting order 9, one above the dialog
 * particles' 8.
 */
using UnityEngine;

public class ParticleSystemItem : MonoBehaviour
{
    private int sortingOrder = 9;

    void Start()
    {
        ParticleSystem part = gameObject.GetComponent<ParticleSystem>();
        part.GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
