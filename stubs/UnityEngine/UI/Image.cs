// Stand-in for Unity's UnityEngine.UI.Image: holds its sprite (nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
