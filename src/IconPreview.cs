/*
 * Builds one child UI image per sprite in icons when the component wakes, naming each "icon" plus
 * its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;

    /// <summary>
    /// After Awake this holds only the last icon created.
    /// </summary>
    GameObject icon;

    void Awake()
    {
        for (int i = 0; i < icons.Length; i++)
        {
            icon = new GameObject("icon" + i);
            icon.transform.SetParent(this.gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();

            icon.GetComponent<Image>().sprite = icons[i];

        }
    }

    void Update()
    {

    }

}
