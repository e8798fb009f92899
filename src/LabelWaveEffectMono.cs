/*
 * Lays out a text as one cloned label per character, in a row. Every frame it moves each clone up
 * or down along a sine wave, so the text ripples.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabelWaveEffectMono : MonoBehaviour
{
    public UILabel label;

    //频率
    public float freq = 1.0f;

    //初相位
    public float phase = 1.0f;

    //幅度值
    public float amplitude = 1.0f;

    //基点坐标
    public float basey = 1.0f;

    public float speed = 1.0f;

    void Awake()
    {
        // Startup shows fixed sample text until SetText replaces it.
        SetText("hello world");
    }

    private List<Transform> childList = new List<Transform>();

    //设置文本
    public void SetText(string text)
    {
        if (label == null)
        {
            return;
        }

        GlobalFunction.ClearChild(transform);
        childList.Clear();
        int len = text.Length;
        float width = 0;
        for (int i = 0; i < len; i++)
        {
            GameObject child = GameObject.Instantiate(label.gameObject);
            child.transform.parent = transform;
            child.transform.localScale = Vector3.one;
            UILabel lb = child.GetComponent<UILabel>();
            lb.text = text.Substring(i, 1);
            child.transform.localPosition = new Vector3(width, 0, 0);
            // Each character starts where the previous one ended, using the clone's label width.
            width += lb.width;

            childList.Add(child.transform);
        }
    }

    void Update()
    {
        phase += Time.deltaTime * speed;
        for (int i = 0; i < childList.Count; i++)
        {
            // Height depends on each clone's x, so neighbours sit at different points of the wave.
            // The phase grows by speed per second, which makes the wave travel.
            float py = Mathf.Sin(childList[i].localPosition.x * freq + phase) * amplitude + basey;
            childList[i].localPosition = new Vector3(childList[i].localPosition.x, py, 0);
        }
    }
}
