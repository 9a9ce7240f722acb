/*
 * Spins a strip of a few reused items over a random list of characters the player has not unlocked
 * and reports the winner. Init must run first: it loads the candidates, drops unlocked ones and
 * spawns the items. StartPrizeMachine then fills the list and sets working. Each fixed step maps a
 * phase rising over machineTime seconds through a curve to a position in the list, ticks a sound,
 * and then slides and reskins the items. Once phase passes 1, the callback receives entry
 * itemAmmount - 1.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class PrizeMachine : MonoBehaviour {

    [Header("References")]
    [SerializeField]
    private GameObject prizeItemPrefab;
    [SerializeField]
    private GameObject content;

    [Header("Settings")]
    [SerializeField]
    private float prizeItemSpacing = 10;

    [SerializeField]
    private int itemAmmount = 100;

    [SerializeField]
    private float machineTime = 5;

    [Tooltip("It has to be even number")]
    [SerializeField]
    private int howManySpawn = 6;

    [SerializeField]
    private AnimationCurve selectedCurveOverTime;

    [SerializeField]
    private AnimationCurve snapCurve;
    [SerializeField]
    private AudioClip prizeMachineClip;
    [SerializeField]
    private AudioSource audioSource;

    private List<CharacterType> availablePrizes;
    private List<PrizeItemInteraction> prizeItemInteractionList;

    private List<CharacterType> prizeList;

    /// <summary>
    /// Position along prizeList in items; the item at index howManySpawn / 2 - 1 shows entry
    /// floor(selected) - 1.
    /// </summary>
    private float selected;
    /// <summary>
    /// Starts negative so the first click check sees a fractional part below 0.5.
    /// </summary>
    private float prevSelected = -100;
    private float itemWidthWithSpacing;
    private float phase;
    private bool working;

    private Action<CharacterType> onPrizeMachineEnded;

    public void Init(Action<CharacterType> onPrizeMachineEnded) {
        this.onPrizeMachineEnded = onPrizeMachineEnded;
        availablePrizes = CharactersInfoDB.Instance.GetCharacterAvailableInPrizeMachine();
        SetAvailablePrizes();
        SpawnItems();
    }

    public void StartPrizeMachine() {
        phase = 0;
        FillPrizeList();
        ApplyPrize();

        working = true;
    }

    void FixedUpdate() {
        if (!working) return;

        IncrementSelectedValue();
        PlayClickSoundIfNeeded();

        AdjustItemsPosition(selected);

        if (phase > 1) {
            working = false;
            onPrizeMachineEnded(prizeList[itemAmmount - 1]);
        }
    }

    private void SetAvailablePrizes() {
        // Removes in place; stepping i back re-checks the element that shifted into the freed
        // slot.
        for (int i = 0; i < availablePrizes.Count; i++) {
            if (PlayerData.Instance.IsCharacterUnlocked(availablePrizes[i])) {
                availablePrizes.RemoveAt(i);
                i--;
            }
        }
    }

    private void IncrementSelectedValue() {
        phase += Time.deltaTime / machineTime;
        prevSelected = selected;
        // If the curve ends at 1, selected ends at itemAmmount, so the slot described above shows
        // the prize passed to the callback.
        selected = selectedCurveOverTime.Evaluate(phase) * itemAmmount;
    }

    private void PlayClickSoundIfNeeded() {
        // Ticks once per item as the fractional part crosses 0.5 upward, e.g. 3.4 to 3.6, and only
        // when SFX is on.
        if (prevSelected % 1 < 0.5f &&
            selected % 1 >= 0.5f &&
            PlayerPrefsAdapter.SFX) {
            PlaySound(prizeMachineClip);
        }        
    }

    private void AdjustItemsPosition(float selected) {
        // Offset of item 0 in item widths: fractional progress plus howManySpawn / 2 - 1, plus the
        // snap; with 6 items and selected 12.3 this is 2.3 plus the snap.
        float calculatedSelected = selected - (int) selected + howManySpawn / 2 - 1;
        float snap = snapCurve.Evaluate(selected - (int) selected);
        calculatedSelected += snap;

        for (int i = 0; i < prizeItemInteractionList.Count; i++) {
            PrizeItemInteraction prizeItemInteraction = prizeItemInteractionList[i];
            // The strip slides left as selected grows and jumps back one slot at each whole step,
            // while the skins shift by one entry.
            float posX = (i - calculatedSelected) * itemWidthWithSpacing;
            Vector3 pos = Vector3.zero;
            pos.x = posX;
            prizeItemInteraction.transform.localPosition = pos;

            // With 6 items this is floor(selected) - 2 + i, at most floor(selected) + 3, which the
            // extra entries in prizeList cover.
            int indexInPrizeList = (int) selected - howManySpawn / 2 + 1 + i;

            // Indices below 1 wrap by the item count; e.g. selected 0 and i 0 give -2, then 4.
            if (indexInPrizeList < 1) {
                indexInPrizeList += prizeItemInteractionList.Count;
            }

            prizeItemInteraction.Refresh(prizeList[indexInPrizeList - 1]);
        }
    }

    private void FillPrizeList() {
        if (prizeList != null) {
            prizeList.Clear();
        } else {
            prizeList = new List<CharacterType>();
        }

        for (int i = 0; i < itemAmmount + howManySpawn / 2; i++) {
            prizeList.Add(availablePrizes.RandomElement());
        }
    }

    private void SpawnItems() {

        prizeItemInteractionList = new List<PrizeItemInteraction>();
        for (int i = 0; i < howManySpawn; i++) {
            GameObject prizeItemGameObject = Instantiate(prizeItemPrefab);
            prizeItemGameObject.transform.SetParent(content.transform);
            prizeItemGameObject.transform.localScale = new Vector3(1, 1, 1);

            PrizeItemInteraction prizeItemInteraction = prizeItemGameObject.GetComponent<PrizeItemInteraction>();
            prizeItemInteraction.Init(availablePrizes.RandomElement());
            prizeItemInteractionList.Add(prizeItemInteraction);
        }

        // Every slot uses the first item's width.
        float prizeItemWidth = prizeItemInteractionList[0].bounds.rect.width;

        itemWidthWithSpacing = prizeItemWidth + prizeItemSpacing;
    }

    private void ApplyPrize() {
        CharacterType prize = prizeList[itemAmmount - 1];

        Debug.Log("ApplyPrize: " + prize);
    }

    private RectTransform GetCenterItem() {
        // Returns the item whose local x is nearest zero, or null when none exist.
        float dis = Mathf.Infinity;

        RectTransform correctItem = null;
        foreach (PrizeItemInteraction r in prizeItemInteractionList) {
            if (Mathf.Abs(r.transform.localPosition.x) < dis) {
                dis = Mathf.Abs(r.transform.localPosition.x);
                correctItem = r.GetComponent<RectTransform>();
            }
        }

        return correctItem;
    }

    private void PlaySound(AudioClip clip) {
        audioSource.clip = clip;
        audioSource.volume = 1;
        audioSource.Stop();
        audioSource.Play();
    }
}
