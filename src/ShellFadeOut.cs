/*
 * Fades fractureMat's color out each frame, then destroys this object once it is nearly
 * transparent.
 */
using UnityEngine;

public class ShellFadeOut : MonoBehaviour
{
    public Color color;
    public Material fractureMat;
    public GameObject[] shellParts;
    
    float alpha = 1;

    private void Update()
    {
        // Alpha falls by 1/1.5 per second, so it drops below 0.05 after about 1.43 seconds.
        alpha -= Time.deltaTime / 1.5f;
        if (alpha < 0.05f)
        {
            Destroy(gameObject);
        }
        else
        {
            fractureMat.SetColor("_Color", color.WithAlpha(alpha));
        }
    }
}
