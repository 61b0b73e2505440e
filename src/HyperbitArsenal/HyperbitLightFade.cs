using UnityEngine;

namespace HyperbitArsenal
{
    /// <summary>
    /// Dims the light linearly to zero over life seconds. With an intensity of 2 and life 0.2, it
    /// drops 10 per second. life must be above zero. Needs a Light on the same object.
    /// </summary>
    public class HyperbitLightFade : MonoBehaviour
    {
        //get the light componenet
        private Light li;

        //get the light intensity
        private float initIntensity;

        //the amount of time that this light fade effect lasts
		[Header("Seconds to dim the light")]
        public float life = 0.2f;

        //a bool to toggle if the light fade is destroyed or not
        public bool killAfterLife = true;

        // Use this for initialization
        void Start()
        {
            //find if the game has a light component
            if (gameObject.GetComponent<Light>())
            {
                //attach it to this variable if found
                li = gameObject.GetComponent<Light>();

                //getting the light inisity
                initIntensity = li.intensity;
            }
            else
            {
                //debug loggin
                print("No light object found on " + gameObject.name);
            }
        }

        // Update is called once per frame
        void Update()
        {
            //check for having an active light fade component
            if (gameObject.GetComponent<Light>())
            {
                //dim the light
                li.intensity -= initIntensity * (Time.deltaTime / life);

                //Destroy the light fade when intensity is zero if destroy is set to true
                if (killAfterLife && li.intensity <= 0f) Destroy(gameObject);
            }
        }
    }
}
