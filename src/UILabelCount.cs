using UnityEngine;

/// <summary>
/// Counts its UILabel up from 0 to AimNum by Speed a frame.
/// </summary>
public class UILabelCount : MonoBehaviour
{
    public int AimNum;
    public int Speed = 1;
    private int current = 0;

    void Update()
    {
        if (current == AimNum)
        {
            return;
        }
        current = Mathf.Min(current + Speed, AimNum);
        GetComponent<UILabel>().text = current.ToString();
    }
}
