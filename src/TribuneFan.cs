/*
 * Animates one stadium fan sprite. Init must run before MakeHappy or MakeSad, because it fetches
 * the renderer and caches the three face sprites, the bounce curve and the resting local position
 * that both coroutines read. A happy reaction swaps to the happy sprite and can bob the fan upward
 * along the curve for a random 0.5 to 3 seconds. It then eases back to the stored rest position
 * and restores the normal sprite. A sad reaction only shows the sad sprite for a random 0.5 to 3
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class TribuneFan : MonoBehaviour
{
    private SpriteRenderer renderer;

    private Sprite normalSprite;
    private Sprite happySprite;
    private Sprite sadSprite;

    private AnimationCurve moveCurve;

    /// <summary>
    /// Captured once in Init; every bounce is an offset from this point, and the fan always ends
    /// back on it.
    /// </summary>
    private Vector3 startLocalPosition;

    public void Init(Sprite normalSprite, Sprite happySprite, Sprite sadSprite, AnimationCurve moveCurve)
    {
        renderer = GetComponent<SpriteRenderer>();
        SetSprite(normalSprite);

        this.normalSprite = normalSprite;
        this.happySprite = happySprite;
        this.sadSprite = sadSprite;

        this.moveCurve = moveCurve;

        startLocalPosition = this.transform.localPosition;
    }

    public void MakeHappy(bool move)
    {
        if (this != null)
            StartCoroutine(MakeHappyCor(move));
    }

    public void MakeSad()
    {
        StartCoroutine(MakeSadCor());
    }

    IEnumerator MakeHappyCor(bool move)
    {
        SetSprite(happySprite);
        float animatonTime = Random.Range(0.5f, 3f);

        float timer = 0;

        while (timer < animatonTime)
        {
            if (move)
                this.transform.localPosition = startLocalPosition + Vector3.up * moveCurve.Evaluate(timer);
            timer += Time.deltaTime;
            yield return null;
        }

        timer = 0;

        while (timer <= 1f)
        {
            // timer grows by deltaTime/0.3, so the return lasts about 0.3 seconds; each Lerp
            // starts from the current position, and the assignment after the loop snaps exactly to
            // rest.
            timer += Time.deltaTime / 0.3f;
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, startLocalPosition, timer);
            yield return 0;
        }

        this.transform.localPosition = startLocalPosition;

        SetSprite(normalSprite);
    }

    IEnumerator MakeSadCor()
    {
        SetSprite(sadSprite);
        yield return new WaitForSeconds(Random.Range(0.5f, 3f));
        SetSprite(normalSprite);
    }

    private void SetSprite(Sprite sprite)
    {
        renderer.sprite = sprite;
    }
}
