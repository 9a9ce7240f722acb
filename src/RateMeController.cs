using UnityEngine;

/// <summary>
/// Shows the RateMe offer after a dunk is claimed, until the player has clicked it once.
/// </summary>
public class RateMeController : MonoBehaviour
{
    [SerializeField]
    private RateMe rateMe;

    public void CheckRate()
    {
        if (rateMe.IsAvailable)
        {
            rateMe.Show();
        }
    }
}
