/*
 * Counts down over duration seconds of scaled time, updating a slider each frame, then calls the
 * stored callback. Init must run first to set the callback and the starting slider value.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

    [SerializeField]
    private float duration = 1;
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private bool reversed;

    private Action onCountdownEnd;


    public void Init(Action onCountdownEnd) {
        this.onCountdownEnd = onCountdownEnd;

        slider.value = GetSliderValue(0);
    }

    public void Init(float duration, bool reversed, Action onCountdownEnd) {
        this.onCountdownEnd = onCountdownEnd;
        this.duration = duration;
        this.reversed = reversed;

        slider.value = GetSliderValue(0);
    }

    public void StartCountdown() {
        StartCoroutine(CountdownCor());
    }

    private IEnumerator CountdownCor() {
        float phase = 0;

        while (phase <= 1) {
            // Example: a duration of 2 adds 0.5 per second. Phase can end past 1, so the slider is
            // set exactly to its end value afterwards, and reversed runs it from 1 to 0.
            phase += Time.deltaTime / duration;
            slider.value = GetSliderValue(phase);
            yield return null;
        }

        slider.value = GetSliderValue(1);

        onCountdownEnd();
    }

    private float GetSliderValue(float phase) {
        return reversed ? 1 - phase : phase;
    }
}
