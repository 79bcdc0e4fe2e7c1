// Stands in for UnityEngine.ScriptableObject: a plain data asset (blank when loaded from Resources).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
