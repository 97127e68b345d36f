// Stands in for the Unity object name that a plug-in (a MonoBehaviour) carries.
namespace UnityEngine
{
    public partial class MonoBehaviour
    {
        public string name;
    }
}
