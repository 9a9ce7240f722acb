/*
 * Adds a flash sprite above this object's sprite and animates it as a photo flash. StartFlash
 * waits for the delay, grows the flash to full size, then collapses it vertically.
 * ForceStopFlashesh cuts a running flash short and collapses it from its current size. Both
 * animations step with unscaled time, so their length does not change with Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class CameraFlashes : MonoBehaviour
{
    private const float flashDuration = 0.4f;

    private readonly Vector3 flashMaxSize = new Vector3(0.43f, 0.43f, 1);

    private Transform flashTr;

    private Coroutine photoCor;

    public void Init(Sprite flashTexture)
    {
        AddFlash(flashTexture);
        photoCor = null;
    }

    private void AddFlash(Sprite flashTexture)
    {
        GameObject flashEffect = new GameObject("flash");
        flashEffect.transform.SetParent(this.transform);
        SpriteRenderer flashSpr = flashEffect.AddComponent<SpriteRenderer>();
        flashSpr.sprite = flashTexture;
        // The flash is placed from this object's own SpriteRenderer bounds, so that component and
        // a parent transform must exist.
        SpriteRenderer charSpr = this.GetComponent<SpriteRenderer>();
        flashSpr.sortingLayerName = "Background";
        flashSpr.sortingOrder = 211;

        Vector3 size = charSpr.bounds.extents;

        // The offset is 10% of the half-width to the left, and 1.5 times the half-height up
        // divided by the parent's y scale.
        flashEffect.transform.localPosition = new Vector3(
            -size.x * .1f,
            size.y * 2 / (this.transform.parent.transform.localScale.y) * .75f,
            0);

        flashTr = flashEffect.transform;
        // Starting at zero scale keeps the flash invisible until StartFlash grows it.
        flashTr.localScale = Vector3.zero;
    }

    public void ForceStopFlashesh()
    {
        // Acts only when a flash coroutine reference is held; the fresh StopPhoto coroutine is not
        // stored in photoCor.
        if (photoCor != null)
        {
            StopCoroutine(photoCor);
            photoCor = null;
            StartCoroutine(StopPhoto());
        }
    }

    public void StartFlash(float delay)
    {
        if (this != null)
        {
            photoCor = StartCoroutine(DoPhoto(delay));
        }
    }

    private IEnumerator DoPhoto(float delay)
    {
        // The delay uses WaitForSeconds, which is scaled time, unlike the animation that follows.
        yield return new WaitForSeconds(delay);

        float t = 0;
        while (t < 1)
        {
            // The grow phase takes 0.4 × 0.3 = 0.12 s of unscaled time; the collapse below takes
            // 0.28 s.
            t += Time.unscaledDeltaTime / (flashDuration * 0.3f);
            flashTr.localScale = Vector3.Lerp(Vector3.zero, flashMaxSize, t);
            yield return 0;
        }

        t = 0;
        while (t < 1)
        {
            t += Time.unscaledDeltaTime / (flashDuration * 0.7f);
            flashTr.localScale = Vector3.Lerp(flashMaxSize, new Vector3(flashMaxSize.x, 0, 1), t);
            yield return 0;
        }
    }

    private IEnumerator StopPhoto()
    {
     
        float t = 0;

        Vector3 flashStartSize = flashTr.localScale;
        while (t < 1)
        {
            t += Time.unscaledDeltaTime / (flashDuration * 0.7f);
            flashTr.localScale = Vector3.Lerp(flashStartSize, new Vector3(flashStartSize.x, 0, 1), t);
            yield return 0; 
        }
    }
}
