// Stand-in for the HUD Text add-on's HUDText (the game's fork): floating texts over a unit that rise and go away after their stay.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's own enum (the kinds of head text), declared here because HUDText.Add takes it and the
/// stand-ins cannot see the game's assembly.
/// </summary>
public enum HeadTextColorType
{
    AddHp,
    MP,
    Miss,
    Mianyi,
    DecHp,
    DecRage,
}

public class HUDText : MonoBehaviour
{
    /// <summary>
    /// Seconds a text stays before it goes (the game passes it back into Add).
    /// </summary>
    public float stayDuration = 1f;
    public int NormalFontSize = 30;
    public int CritFontSize = 36;
    /// <summary>
    /// Units per second a text rises while it stays.
    /// </summary>
    private const float RiseSpeed = 40f;

    private class Entry
    {
        public GameObject go;
        public float timeLeft;
    }

    private List<Entry> mList = new List<Entry>();

    /// <summary>
    /// The game's form: shows text in the colour of type (bigger when big) for stayDuration seconds.
    /// </summary>
    public void Add(string text, float stayDuration, HeadTextColorType type, bool big = false)
    {
        GameObject go = new GameObject("hudtext");
        go.layer = gameObject.layer;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        UILabel label = go.AddComponent<UILabel>();
        label.fontSize = big ? CritFontSize : NormalFontSize;
        label.color = GetColor(type);
        label.effectStyle = UILabel.Effect.Outline;
        label.text = text;

        Entry entry = new Entry();
        entry.go = go;
        entry.timeLeft = stayDuration;
        mList.Add(entry);
    }

    private static Color GetColor(HeadTextColorType type)
    {
        switch (type)
        {
            case HeadTextColorType.AddHp:
                return Color.green;
            case HeadTextColorType.MP:
                return Color.yellow;
            case HeadTextColorType.Miss:
            case HeadTextColorType.DecHp:
                return Color.red;
            case HeadTextColorType.DecRage:
                return new Color(1f, 0.5f, 0f);
        }
        return Color.white;
    }

    protected virtual void Update()
    {
        float delta = Time.unscaledDeltaTime;
        for (int i = mList.Count - 1; i >= 0; i--)
        {
            Entry entry = mList[i];
            entry.timeLeft -= delta;
            if (entry.go == null || entry.timeLeft <= 0f)
            {
                if (entry.go != null)
                {
                    Destroy(entry.go);
                }
                mList.RemoveAt(i);
                continue;
            }
            entry.go.transform.localPosition = entry.go.transform.localPosition + new Vector3(0f, RiseSpeed * delta, 0f);
        }
    }
}
