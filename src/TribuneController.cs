/*
 * Shades stacked tribune rows by depth. Restart gathers every TribunePeopleManager below this
 * object and gives each direct child's LayerSpawner a tint of mainTintColor scaled by shadowCurve.
 * Setting TintColorMult pushes a multiplier to all collected managers, so Restart has to run first
 * to fill the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TribuneController : MonoBehaviour
{
    public AnimationCurve shadowCurve;
    public Color mainTintColor;
    private Color tintColorMult;

    private List<TribunePeopleManager> peopleManagers;

    public Color TintColorMult
    {
        get
        {
            return tintColorMult;
        }

        set
        {
            tintColorMult = value;
            foreach (var tpm in peopleManagers)
                tpm.ApplyFansTintMultipler(tintColorMult);
        }
    }

    public void Restart()
    {
        peopleManagers = new List<TribunePeopleManager>();
        int i = 0;
        peopleManagers.AddRange(GetComponentsInChildren<TribunePeopleManager>());

        foreach (Transform t in transform)
        {
            // Example: with 4 children the curve is read at 1, 0.75, 0.5 and 0.25 in child order.
            // Every direct child needs a LayerSpawner.
            float multipler = shadowCurve.Evaluate(1f - (float)i / transform.childCount);
            t.GetComponent<LayerSpawner>().tintColor = mainTintColor * multipler;
            i++;
        }
    }
}
