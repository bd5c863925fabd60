using UnityEngine;

public class ParkTextrues : MonoBehaviour
{
    public Color color;
    public Vector2 vec = Vector2.zero;
    public float speed = 1;
    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().material.SetColor("_TintColor", color);
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolls horizontally by speed UV units per second. At speed 0.5, x passes 1 after about
        // 2 s and resets to 0.
        vec.x += speed * Time.deltaTime;

        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", vec);

        if (vec.x > 1)
        {
            vec.x = 0;
        }

    }
}
