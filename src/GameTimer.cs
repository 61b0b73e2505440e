/*
 * Copies the time gauge from SpawnBallAssist to a slider every frame and flashes the fill in
 * random colours while the gauge is below 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{
    Slider slider;
    public Image fillImg;
    /// <summary>
    /// The warning colors reuse this alpha, so only the hue flashes.
    /// </summary>
    Color defaultColor = new Color(199/255f, 48/255f, 205/255f, 128/255f);

    void Awake()
    {
        slider = GetComponent<Slider>();
    }

    void Update()
    {
        slider.value = SpawnBallAssist.main.GetTimeGauge();

        if(slider.value < 0.4f)
        {
            fillImg.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), defaultColor.a);
        }
        else if(fillImg.color != defaultColor)
        {
            fillImg.color = defaultColor;
        }
    }
}
