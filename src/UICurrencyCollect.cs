/*
 * Spawns count copies of prefab under this object at a world point. A coroutine runs for each
 * copy: it eases out to a random local offset over BurstTime, waits its stagger, then moves in
 * world space to the target over FlyTime and is destroyed. Instance is set in Awake, so it points
 * at the last instance to wake.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The currency burst: copies of prefab (a child "diamond", "gold" or "gutou") burst out around a
/// point, fly to the currency counter, then go.
/// </summary>
public class UICurrencyCollect : MonoBehaviour
{
    public static UICurrencyCollect Instance;
    public GameObject prefab;
    private float BurstRadius = 80f;
    private float BurstTime = 0.3f;
    private float FlyTime = 0.5f;

    void Awake()
    {
        Instance = this;
    }

    public void BoombToCollectCurrency(int count, Vector3 fromWorld, Vector3 toWorld)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject item = Instantiate(prefab);
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            item.transform.position = fromWorld;
            item.SetActive(true);
            // The offset is taken in local space after the world position is set. Each of x and y
            // falls within ±80; z keeps its value.
            Vector3 burst = item.transform.localPosition + new Vector3(Random.Range(-BurstRadius, BurstRadius), Random.Range(-BurstRadius, BurstRadius), 0);
            // This staggers the flights. Item i waits i × 0.02 s after its burst, so the sixth
            // item (i = 5) waits 0.1 s.
            StartCoroutine(Fly(item.transform, burst, toWorld, i * 0.02f));
        }
    }

    private IEnumerator Fly(Transform item, Vector3 burstLocal, Vector3 toWorld, float wait)
    {
        Vector3 from = item.localPosition;
        for (float t = 0; t < BurstTime; t += Time.deltaTime)
        {
            item.localPosition = Vector3.Lerp(from, burstLocal, t / BurstTime);
            yield return null;
        }
        yield return new WaitForSeconds(wait);
        // The position is read in world space to match toWorld. The flight starts from wherever
        // the burst loop left the item, so it does not jump.
        Vector3 start = item.position;
        for (float t = 0; t < FlyTime; t += Time.deltaTime)
        {
            item.position = Vector3.Lerp(start, toWorld, t / FlyTime);
            yield return null;
        }
        Destroy(item.gameObject);
    }
}
