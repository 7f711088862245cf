/*
 * Spawns fish along the line and clears them again: creatFish tries one random prefab per 2 m step
 * and clones it only inside that prefab's depth range; destroyFish destroys the clones under
 * parent.
 */
using UnityEngine;

public class FishCreater : MonoBehaviour
{
    public static FishCreater instance;

    public GameObject[] fishes;

    public Transform parent;

    void Awake()
    {
        instance = this;
    }

    // One try every 2 m from 10 m down to the line's length, with a prefab picked at random.
    public void creatFish()
    {
        for (int d = 10; d <= HookManager.instance.length; d += 2)
        {
            // A prefab whose range excludes d wastes the try, so with the small and big fish at d
            // = 12, half the tries spawn nothing.
            GameObject fish = fishes[Random.Range(0, fishes.Length)];
            FishManager fm = fish.GetComponent<FishManager>();
            if (d < fm.depth.x || d > fm.depth.y)
            {
                continue;
            }
            float x = Random.Range(-HookManager.instance.edgeX, HookManager.instance.edgeX);
            GameObject go = GameObject.Instantiate(fish, new Vector3(x, -d, 0), Quaternion.identity);
            go.transform.SetParent(parent);

            fm = go.GetComponent<FishManager>();
            // A rated fish doubles its value; otherwise one in 50 turns golden at five times the
            // value, so no fish is both.
            if (fm.canRate && d >= fm.rateDepth.x && d <= fm.rateDepth.y && Random.Range(0, 10) == 0)
            {
                fm.setRate(true);
                fm.setValue(fm.getValue() * 2);
            }
            else if (Random.Range(0, 50) == 0)
            {
                fm.setGolden(true);
                fm.setValue(fm.getValue() * 5);
            }
        }
    }

    public void destroyFish()
    {
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
    }
}
