// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here): the base of plain data objects.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
