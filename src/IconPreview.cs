using UnityEngine;
using UnityEngine.UI;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;

    GameObject icon;

    void Awake()
    {
        int i = icons.Length;

        for (int a = 0; a < i; a++)
        {
            // Runs once: one child Image per sprite, named by index; an empty array creates none.
            icon = new GameObject("icon" + a);
            icon.transform.SetParent(this.gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();

            icon.GetComponent<Image>().sprite = icons[a];

        }
    }

    void Update()
    {

    }

}
