using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene between two others: the scene that leaves it sets SceneNumber, the build index of the
/// scene to open next.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public static int SceneNumber;

    void Start()
    {
        SceneManager.LoadScene(SceneNumber);
    }
}
