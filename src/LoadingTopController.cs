/*
 * Keeps one instance reachable through a static field and shows or hides the spiders object on
 * request.
 */
using UnityEngine;

public class LoadingTopController : MonoBehaviour
{
    public static LoadingTopController loadingTop;
    public GameObject spiders;

    void Awake()
    {
        // The first instance to wake claims the static slot, and any later duplicate destroys its
        // own GameObject.
        if (loadingTop == null)
        {
            loadingTop = this;
        }
        else if (loadingTop != this)
        {
            Destroy(gameObject);
        }
    }

    public void EnalbeLoadingTop()
    {
        spiders.SetActive(true);
    }

    public void DisableLoadingTop()
    {
        spiders.SetActive(false);
    }
}
