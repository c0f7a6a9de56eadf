/*
 * Toggles the required Light on and off forever, holding each state until at least time seconds of
 * frame time have passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{
    public float time = 0.05f;

    // Use this for initialization
    private float timer;
    void Start()
    {
        timer = time;
        StartCoroutine("Flicker");
    }

    IEnumerator Flicker()
    {
        while (true)
        {
            GetComponent<Light>().enabled = !GetComponent<Light>().enabled;

            // The do-while always waits at least one frame, even when time is zero or negative,
            // and any overshoot is dropped because timer is reset rather than carried over.
            do
            {
                timer -= Time.deltaTime;
                yield return null;
            } while (timer > 0.0f);

            timer = time;
        }
    }
}
