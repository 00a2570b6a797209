using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen shown while the map hands over to another scene.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public void Close(string scene)
    {
        gameObject.SetActive(true);
        SceneManager.LoadScene(scene);
    }
}
