/*
 * Moves this object right at Speed units per second and wraps its world x back to MinX once it
 * passes MaxX, so the cloud loops across the map.
 */
using UnityEngine;

public class MapCloud : MonoBehaviour
{
    public float Speed = 100f;
    public int MinX = 0;
    public int MaxX = 250;
    public GameObject Cloud;
    public float CloudY;


    // Start is called before the first frame update
    void Start()
    {
        CloudY = Cloud.transform.localPosition.y;
    }


    // Update is called once per frame
    void Update()
    {
        transform.Translate(Speed * Time.deltaTime, 0f, 0f);
        if (transform.position.x > MaxX)
            transform.position = new Vector3(MinX, transform.position.y, transform.position.z);
    }
}
