/*
 * Keeps a shadow object under the player, raising it a little with the player's height and
 * clamping it between the ground level captured in Init and maxYDistance.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour 
{
    [SerializeField]
    private float maxYDistance;

    [SerializeField]
    private float altitudeScaler;

    private PlayerTransform playerTransform;
    private float defaultYPostion;

    public PlayerShadow ()
    {
    }

    public void Init(PlayerTransform playerTransform)
    {
        this.playerTransform = playerTransform;
        defaultYPostion = playerTransform.position.y;
    }

    public void Update()
    {
        // Example: ground y -2, altitudeScaler 0.1 and player y 3 give -1.7 before the clamp; Init
        // must run first, since it sets playerTransform.
        this.transform.position = 
            playerTransform.position.ChangeY(
                Mathf.Clamp(playerTransform.position.y * altitudeScaler + defaultYPostion, 
                defaultYPostion, 
                maxYDistance));
    }
}
