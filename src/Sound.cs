/*
 * Removes its own GameObject once the attached AudioSource has finished playing. This lets
 * one-shot sound objects clean up after themselves.
 */
using System.Collections;
using UnityEngine;

public class Sound : MonoBehaviour
{
    private AudioSource source;

    // Use this for initialization
    void Start()
    {
        source = gameObject.GetComponent<AudioSource>();
        StartCoroutine(processDestroy());
    }

    IEnumerator processDestroy()
    {
       

        while (true)
        {
            // Polls once a second, so the object can outlive its clip by up to a second.
            yield return new WaitForSeconds(1);

            if (!source.isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }
}
