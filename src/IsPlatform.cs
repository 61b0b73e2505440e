/*
 * On enable, deactivates its object unless the app is running on the chosen platform.
 */
using UnityEngine;

public class IsPlatform : MonoBehaviour
{
    public RuntimePlatform platform;


	void OnEnable () {
        gameObject.SetActive(Application.platform == platform);

    }
	
	
}
