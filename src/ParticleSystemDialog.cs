/*
 * At start, sets the renderer of this object's particle system to sorting order 8.
 */
using UnityEngine;

public class ParticleSystemDialog : MonoBehaviour
{
    private int sortingOrder = 8;

    void Start()
    {
        ParticleSystem part = gameObject.GetComponent<ParticleSystem>();
        part.GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
