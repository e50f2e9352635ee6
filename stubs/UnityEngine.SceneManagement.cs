// Stands in for Unity's scene manager: a scene is the host's code, registered in build order.
using System.Linq;

namespace UnityEngine.SceneManagement;

public record struct Scene(string name, int buildIndex);

public static class SceneManager
{
    public static (string name, System.Action build)[] scenesInBuild;
    private static Scene active;

    public static Scene GetActiveScene() => active;

    public static void LoadScene(string name) => LoadScene(System.Array.FindIndex(scenesInBuild, s => s.name == name));

    public static void LoadScene(int buildIndex)
    {
        GameObject.scene.ToList().ForEach(Object.Destroy);
        active = new Scene(scenesInBuild[buildIndex].name, buildIndex);
        scenesInBuild[buildIndex].build();
    }
}
