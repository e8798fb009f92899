// Stand-in for Unity's UnityEngine.UI.Image: holds its sprite and colour (nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
