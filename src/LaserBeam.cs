/*
 * Scrolls the material's main texture sideways at scrollSpeed units per second, independent of
 * frame rate.
 */
using UnityEngine;


public class LaserBeam : MonoBehaviour {

    public float scrollSpeed;

    Vector2 scrolling = new Vector2(0, 0);

    void Update()
    {       

        scrolling.x = scrollSpeed;

        renderer.material.mainTextureOffset += scrolling * Time.deltaTime;

    }

}
