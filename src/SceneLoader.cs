using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes additively. An async load is held back (not activated) until
/// ActivateLastAsyncOperation, so a scene can be precached.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    private AsyncOperation lastAsyncOperation;

    public void LoadSceneAdditive(string sceneName)
    {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }

    public void LoadSceneAdditiveAsync(string sceneName)
    {
        lastAsyncOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        lastAsyncOperation.allowSceneActivation = false;
    }

    public bool IsAsyncOperationPending()
    {
        return lastAsyncOperation != null;
    }

    public void ActivateLastAsyncOperation()
    {
        if (lastAsyncOperation != null)
        {
            lastAsyncOperation.allowSceneActivation = true;
            lastAsyncOperation = null;
        }
    }

    public void UnloadScene(string sceneName)
    {
        SceneManager.UnloadSceneAsync(sceneName);
    }
}
