/*
 * Plays the attached AudioSource at start, then every frame samples its 1024-bin spectrum and
 * draws it as four debug line plots: linear, log amplitude, log bin index and log-log, each at its
 * own offset.
 */
using UnityEngine;

public class AudioAnalyzer : MonoBehaviour {

    void Start()
    {
        GetComponent<AudioSource>().Play();
    }

    void Update()
    {
        float[] spectrum = GetComponent<AudioSource>().GetSpectrumData(1024, 0, FFTWindow.BlackmanHarris);

        // Running i from 1 to 1022 keeps both i - 1 and i + 1 inside the 1024 samples.
        for (int i = 1; i < 1024 - 1; i++)
        {
            Debug.DrawLine(new Vector3(i - 1, spectrum[i] + 10, 0), new Vector3(i, spectrum[i + 1] + 10, 0), Color.red);

            Debug.DrawLine(new Vector3(i - 1, Mathf.Log(spectrum[i - 1]) + 10, 2), new Vector3(i, Mathf.Log(spectrum[i]) + 10, 2), Color.cyan);

            Debug.DrawLine(new Vector3(Mathf.Log(i - 1), spectrum[i - 1] - 10, 1), new Vector3(Mathf.Log(i), spectrum[i] - 10, 1), Color.green);

            Debug.DrawLine(new Vector3(Mathf.Log(i - 1), Mathf.Log(spectrum[i - 1]), 3), new Vector3(Mathf.Log(i), Mathf.Log(spectrum[i]), 3), Color.yellow);

        }
    }
}
