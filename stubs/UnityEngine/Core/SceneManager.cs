// Stands in for UnityEngine.SceneManagement (src names the namespace but calls none of its members)
// and UnityEngine.Assertions (likewise).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
