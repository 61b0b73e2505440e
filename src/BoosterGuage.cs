using UnityEngine;
using UnityEngine.UI;

public class BoosterGuage : MonoBehaviour
{
    Image img;

    void Awake()
    {
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Image.fillAmount clamps to 0..1, so gauge values outside that range saturate.
        img.fillAmount = SpawnBallAssist.main.GetBoosterGauge();
    }
}
