using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HyperbitArsenal
{

    /// <summary>
    /// Each cycle spawns one copy as a child of this object, waits loopTimeLimit seconds, destroys
    /// it, then starts the next cycle. Each extra PlayEffect call starts another parallel chain. A
    /// chain stops when this object is disabled or destroyed; its copy is hidden or destroyed with it.
    /// </summary>
    public class HyperbitLoopScript : MonoBehaviour
    {
        //the effect you want to play on a loop
        public GameObject chosenEffect;

        //the seconds amount to loop the effect and repeat
        public float loopTimeLimit = 2f;

        // Use this for initialization
        void Start()
        {
            //play the effect that's in the inspector
            PlayEffect();
        }

        //plays the effect in StartCoroutine
        public void PlayEffect()
        {
            //start the coroutine
            StartCoroutine("EffectLoop");
        }

        //coroutine
        IEnumerator EffectLoop()
        {
            //instantiate your object
            GameObject effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation, transform);

            //wait the seconds you select in the inspector to wait
            yield return new WaitForSeconds(loopTimeLimit);

            //Destory the effect after the x amount of seconds
            Destroy(effectPlayer);

            //restart the coroutine
            PlayEffect();
        }
    }
}
