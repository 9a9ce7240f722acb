/*
 * Shows the prize machine button as available or not, depending on whether coins cover the draw
 * cost. On click it runs the callback and then deducts the price last passed to Refresh.
 */
using System;
using UnityEngine;

public class NextDrawButton : MonoBehaviour
{
    private Action onPrizeMachineButtonClick;

    [SerializeField]
    private GameObject machineAvailable;

    [SerializeField]
    private GameObject machineNotAvailable;

    private int drawPrice;

    public void Init(int drawCost, Action onPrizeMachineButtonClick)
    {
        this.onPrizeMachineButtonClick = onPrizeMachineButtonClick;
        Refresh(drawCost);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Refresh(int drawCost)
    {
        drawPrice = drawCost;
        // Example: 120 coins against a cost of 100 shows the available state; 99 coins shows the
        // unavailable one.
        if (PlayerData.Instance.GetCoinsCount() >= drawCost)
        {
            machineAvailable.SetActive(true);
            machineNotAvailable.SetActive(false);
        }
        else
        {
            machineAvailable.SetActive(false);
            machineNotAvailable.SetActive(true);
        }
    }

    public void OnPrizeMachineButtonClick()
    {
        onPrizeMachineButtonClick();
        PlayerData.Instance.SetCoinsCount(PlayerData.Instance.GetCoinsCount() - drawPrice);
    }
}
