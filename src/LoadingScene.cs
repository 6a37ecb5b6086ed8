/*
 * On start, passes the Home scene name and 1.0f to the shared loading coroutine. FinishLoading
 * loads Home directly by name.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LoadingHandler.loading.HandleLoading("Home", 1.0f));
    }

    void FinishLoading()
    {
        Application.LoadLevel("Home");
    }
}
