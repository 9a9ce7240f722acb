/*
 * Adjusts a background sound's low-pass cutoff, pitch and volume every frame from Time.timeScale,
 * so slowed time sounds muffled, lower and quieter. SoundPlayer calls Init right after creating
 * the source, before Start caches the components. Groups not flagged as background disable the
 * component, so Start and Update never run for them.
 */
using UnityEngine;

public class BackgroundSound : MonoBehaviour
{
    [SerializeField] private float minCutoffFrequency = 2000.0f;
    [SerializeField] private float minVolumePerc = 0.8f;
    [SerializeField] private float minPitchPerc = 0.5f;

    private AudioLowPassFilter audioFilter;
    private AudioSource audioSource;
    private SoundPlayer.SoundGroup soundGroup;
    private float normalCutoffFrequency;

    public void Init(SoundPlayer.SoundGroup soundGroup)
    {
        if (!soundGroup.isBackground)
        {
            enabled = false;
            return;
        }

        this.soundGroup = soundGroup;
    }

    void Start()
    {
        audioFilter = GetComponent<AudioLowPassFilter>();
        audioSource = GetComponent<AudioSource>();
        normalCutoffFrequency = audioFilter.cutoffFrequency;
    }

    private void Update()
    {
        // At timeScale 1 the cutoff is the filter's own value; at 0 it is minCutoffFrequency; e.g.
        // with a normal 22000 and timeScale 0.5: 2000 + 0.5 * 20000 = 12000.
        audioFilter.cutoffFrequency =
            minCutoffFrequency + Time.timeScale * (normalCutoffFrequency - minCutoffFrequency);

        audioSource.pitch = minPitchPerc + (1 - minPitchPerc) * Time.timeScale;
        // The group's volume is multiplied in, so a muted or minimised group stays silent here
        // too.
        audioSource.volume = (minVolumePerc + (1 - minVolumePerc) * Time.timeScale) * soundGroup.GetVolume();
    }
}
