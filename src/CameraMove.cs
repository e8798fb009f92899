/*
 * Pans and pinch-zooms an orthographic view from touch and mouse input, doing nothing while
 * UICamera reports a UI element selected. Update only records input: a one-pointer drag becomes a
 * pan delta in mx/my, and a two-finger pinch becomes a zoom step in distance via ScaleCamera.
 * LateUpdate then applies the pan to this transform and clamps it to the x/y bounds, or applies
 * the zoom to the orthographic size of GameCamera.Instance's camera. Pan takes precedence over
 * zoom within a frame.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
    private Vector2 lastSingleTouchPosition;

    private Vector3 m_CameraOffset;

    private Camera m_Camera;

    /// <summary>
    /// Here distance holds the zoom step for the current frame, not a camera distance; LateUpdate
    /// consumes it and resets it to 0.
    /// </summary>
    public float distance = 10;
    public float scaleFactor = 1;
    public float maxDistance = 30;
    public float minDistance = 5;
    bool m_IsSingleFinger;
    public bool useMouse = true;

    private float mx = 0, my = 0;
    public float xMin = -350, xMax = 1715;
    public float yMin = 110, yMax = 600;
    private void Update()
    {
        if (UICamera.isUISelected)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            // On the first two-finger frame after single-pointer input, the finger positions
            // become the pinch baseline and no zoom is applied.
            if (m_IsSingleFinger)
            {
                oldPosition1 = Input.GetTouch(0).position;
                oldPosition2 = Input.GetTouch(1).position;
                distance = 0;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                ScaleCamera();
            }
            m_IsSingleFinger = false;
            lasttowtouch = true;
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                start = Input.mousePosition;
            }
            // After a pinch ends, start is re-anchored to the current pointer position and no pan
            // is taken that frame, so the stale start does not cause a jump.
            if(lasttowtouch)
            {
                lasttowtouch = false;
                start = Input.mousePosition;
                
            }

            else if (Input.GetMouseButton(0))
            {
                // The delta is start minus current, so dragging left gives a positive mx and the
                // view moves right.
                mx = start.x - Input.mousePosition.x;
                my = start.y - Input.mousePosition.y;

                start = Input.mousePosition;
            }

            m_IsSingleFinger = true;
           
        }
    }

    /// <summary>
    /// Compares the current finger spread with the previous one, then stores the current positions
    /// as the next baseline. For example, old spread 200, new 250, scaleFactor 1 and deltaTime 0.02
    /// give distance = -1, which shrinks the size by 0.01 and zooms in.
    /// </summary>
    void ScaleCamera()
    {
        Vector2 tempPosition1 = Input.GetTouch(0).position;
        Vector2 tempPosition2 = Input.GetTouch(1).position;
        var currentTouchDistance = Vector3.Distance(tempPosition1, tempPosition2);
        var oldTouchDistance = Vector3.Distance(oldPosition1, oldPosition2);
        distance = (-currentTouchDistance + oldTouchDistance) * scaleFactor * Time.deltaTime;
        oldPosition1 = tempPosition1;
        oldPosition2 = tempPosition2;
    }

    void LateUpdate()
    {
        if (mx != 0 || my != 0)
        {
            float speed = 0.1f;
            // Example: mx = 50 at deltaTime 0.02 moves 50 × 0.02 × 0.1 = 0.1 world units.
            transform.Translate(new Vector3(mx, my, 0) * Time.deltaTime*speed,Space.World);
            mx = 0;
            my = 0;
            float x = transform.localPosition.x;
            float y = transform.localPosition.y;
            if (y < yMin)
            {
                y = yMin;
            }
            if (y > yMax)
            {
                y = yMax;
            }
            x = Mathf.Clamp(x, xMin, xMax);
            // Writing the clamped local position also forces z to 0.
            transform.localPosition = new Vector3(x, y, 0);
        }
        else if (!m_IsSingleFinger)
        {
            // The size is capped at 1 only when it grows, and at 0.8 when the screen scale is
            // within 0.05 of 0.75.
            if (distance > 0)
            {
                float size = GameCamera.Instance.GetCamera().orthographicSize;
                size += distance * 0.01f;
                if (size > 1f)
                    size = 1f;
                if(Mathf.Abs(GlobalScripts.GetScreenScale()-0.75f)<0.05f && size>0.8f)
                {
                    size = 0.8f;
                }
                GameCamera.Instance.GetCamera().orthographicSize = size;
            }
            else if(distance < 0)
            {
                float size = GameCamera.Instance.GetCamera().orthographicSize;
                size += distance*0.01f;
                // The floor of 0.5 is applied only when the size shrinks.
                if(size < 0.5f)
                    size = 0.5f;
                GameCamera.Instance.GetCamera().orthographicSize = size;
            }
            distance = 0;
        }
    }
    /// <summary>
    /// Set during two-finger input so that the next single-pointer frame re-anchors start.
    /// </summary>
    bool lasttowtouch = false;
    private Vector3 start;
}
