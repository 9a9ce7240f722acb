/*
 * Reskins the stadium as the session score goes up. The score is wrapped by the sum of
 * stadiumsLenght, and when it reaches the boundary of the current stadium, OnNextSectionEnter
 * moves to the next stadium and starts a one-second coroutine that blends every shared material
 * between the two level configs from LevelDB. A second coroutine, started through
 * MakeDarkBillboards, darkens or brightens the billboard colours by a multiplier that other code
 * can read through GetDarkMultipler. Both coroutines, as well as Restart, call StopAllCoroutines,
 * so starting one cancels any blend still running. The materials are shared assets, so every
 * object using them changes together.
 */
using System.Collections;
using UnityEngine;

public class StadiumCustomizer : MonoBehaviour, StadiumInfo
{
    /// <summary>
    /// Score length of each stadium in order; for example [5, 10, 15] means stadium 0 covers scores
    /// 0 to 4, stadium 1 covers 5 to 14, stadium 2 covers 15 to 29, and score 30 starts over at
    /// stadium 0.
    /// </summary>
    [SerializeField]
    private int[] stadiumsLenght;

    [Header("Materials")]
    [SerializeField]
    private Material[] trampolineMaterials;
    [SerializeField]
    private Material basketMaterial;
    [SerializeField]
    private Material boxMaterial;
    [SerializeField]
    private Material basketMidMaterial;
    [SerializeField]
    private Material basketDownMaterial;
    [SerializeField]
    private Material basketLineMaterial;
    [SerializeField]
    private Material basketCoffinMaterial;
    [SerializeField]
    private Material outMaterial;
    [SerializeField]
    private Material outLineMaterial;
    [SerializeField]
    private Material foregroundMaterial;
    [SerializeField]
    private Material billboardTextMaterial;
    [SerializeField]
    private Material billboardBackgroundMaterial;
    [SerializeField]
    private Material floorMaterial;

    private LevelDB levelsDB;
    
    private LevelDB.LevelConfig currentLevelConfig;
    private int currentStadium;
    /// <summary>
    /// Last multiplier applied to the billboards by ChangeBillBoardColor; it stays white until a
    /// darkening runs.
    /// </summary>
    private Color darkeningColor = Color.white;

    /// <summary>
    /// Score at which the stadium last changed, so entering several sections at the same score
    /// switches the stadium only once.
    /// </summary>
    private int lastChangedAtScore;
    private ISessionInfo sessionInfo;

    public void Init(LevelDB levelsDB, ISessionInfo sessionInfo)
    {
        this.levelsDB = levelsDB;
        this.sessionInfo = sessionInfo;

        Restart();
    }

    /// <summary>
    /// Sets stadium 0 instantly: phase 1 shows the floor's destination texture fully and the
    /// billboards take level 0's colours directly.
    /// </summary>
    public void Restart()
    {
        StopAllCoroutines();

        lastChangedAtScore = 0;
        currentStadium = 0;
        currentLevelConfig = levelsDB.GetLevel(currentStadium);
        RefreshMaterials(1);

        RefreshBillboardMaterials(currentLevelConfig.billboardColor.ad, currentLevelConfig.billboardColor.bg);
    }

    public void OnNextSectionEnter()
    {
        if (IsNewStadiumAvailable() && lastChangedAtScore != sessionInfo.SessionScore)
        {            
            NextLevel();
            lastChangedAtScore = sessionInfo.SessionScore;
        }
    }

    /// <summary>
    /// With [5, 10, 15] in stadium 0, the next boundary is 5, so score 4 is the last section; for
    /// the final stadium the boundary wraps to 0, giving -1, so the second test catches score 29.
    /// </summary>
    public bool IsLastSectionOnStadium()
    {
        var score = GetNormalizedScore();
        var nextStadiumScore = GetNextStadiumScore() - 1;
        return score == nextStadiumScore || score == GetAllStadiumsLenght() - 1;
    }

    /// <summary>
    /// Example with [5, 10, 15]: in stadium 0 the boundary is 5 % 30 = 5, so the normalised score 5
    /// makes a new stadium available.
    /// </summary>
    private bool IsNewStadiumAvailable()
    {
        var score = GetNormalizedScore();
        return score == GetNextStadiumScore();
    }

    /// <summary>
    /// Adds the lengths up to and including the current stadium and wraps the sum by the total:
    /// stadium 1 gives 15, and stadium 2 gives 30 % 30 = 0.
    /// </summary>
    private int GetNextStadiumScore()
    {
        var score = GetNormalizedScore();
        int scoreCount = 0;
        for (int lvl = 0; lvl <= currentStadium; lvl++)
        {
            scoreCount += stadiumsLenght[lvl];
        }

        return scoreCount % GetAllStadiumsLenght();
    }

    private void NextLevel()
    {
        StopAllCoroutines();
        currentStadium = GetCurrentStadium();
        StartCoroutine(ChangeStadiumColorsCor());
    }

    /// <summary>
    /// Walks the lengths until their running sum reaches the normalised score; at score 15 it goes
    /// 0→5 (stadium 1) and 5→15 (stadium 2), returning 2, and at normalised score 0 the loop never
    /// runs, so the result is 0.
    /// </summary>
    private int GetCurrentStadium()
    {
        var score = GetNormalizedScore();
        int iterator = 0;
        int currentStadiumNoWrap = 0;
        while (iterator < score)
        {
            iterator += stadiumsLenght[currentStadiumNoWrap];
            currentStadiumNoWrap++;
        }

        return currentStadiumNoWrap;
    }

    /// <summary>
    /// Score wrapped into the range from 0 up to the total of all stadium lengths, so the stadium
    /// sequence repeats.
    /// </summary>
    private int GetNormalizedScore()
    {
        return sessionInfo.SessionScore % GetAllStadiumsLenght();
    }

    private int GetAllStadiumsLenght()
    {
        int sum = 0;
        foreach (var stadiumLength in stadiumsLenght)
        {
            sum += stadiumLength;
        }
        return sum;
    }

    public Color GetDarkMultipler()
    {
        return darkeningColor;
    }

    /// <summary>
    /// Also cancels a stadium colour blend in progress, because StopAllCoroutines stops every
    /// coroutine on this component.
    /// </summary>
    public void MakeDarkBillboards(Color startMult, Color endMult, float duration, float delay, AnimationCurve darkeningCurve)
    {
        StopAllCoroutines();
        StartCoroutine(ChangeBillBoardColor(startMult, endMult, duration, delay, darkeningCurve));
    }

    /// <summary>
    /// The delay uses WaitForSeconds, so it follows scaled time, but the fade itself advances with
    /// unscaled time and keeps running when Time.timeScale is 0. It starts from the current
    /// stadium's stored billboard colours, not from the colours shown now.
    /// </summary>
    private IEnumerator ChangeBillBoardColor(Color startMult, Color endMult, float duration, float delay, AnimationCurve darkeningCurve)
    {
        yield return new WaitForSeconds(delay);
        float t = 0f;
        var startBillboardText = levelsDB.GetLevel(currentStadium).billboardColor.ad;
        var startBillboardBG = levelsDB.GetLevel(currentStadium).billboardColor.bg;

        while (t <= 1f)
        {
            t += Time.unscaledDeltaTime / duration;

            darkeningColor = Color.Lerp(startMult, endMult, darkeningCurve.Evaluate(t));
            var adText = startBillboardText * darkeningColor;
            var adBG = startBillboardBG * darkeningColor;
            // Only RGB is darkened; alpha is forced back to 1 so the billboards never turn
            // transparent.
            adText.a = adBG.a = 1;

            RefreshBillboardMaterials(adText, adBG);
            yield return 0;
        }
    }

    /// <summary>
    /// Takes one second of unscaled time. Each frame it blends the previous and the current stadium
    /// configs by phase, applies them to the materials, and moves the billboards from their current
    /// colours to the new stadium's colours.
    /// </summary>
    private IEnumerator ChangeStadiumColorsCor()
    {
        float duration = 1f;
        float phase = 0;

        // Runs before the loop, while currentLevelConfig still holds the old stadium, so the
        // floor's base texture is the old floor and the destination texture fades in over it.
        SetBaseFloorTexture(currentLevelConfig.floor);

        var startBillboardText = billboardTextMaterial.color;
        var startBillboardBG = billboardBackgroundMaterial.color;

        while (phase < 1f)
        {
            phase += Time.unscaledDeltaTime / duration;
            
            // Clamping makes the final frame land exactly on phase 1, so the new stadium's colours
            // are applied in full before the loop ends.
            phase = Mathf.Clamp01(phase);
            currentLevelConfig = LevelDB.LevelConfig.Lerp(levelsDB.GetLevel(currentStadium - 1), levelsDB.GetLevel(currentStadium), phase);
            RefreshMaterials(phase);

            var adText = Color.Lerp(startBillboardText, levelsDB.GetLevel(currentStadium).billboardColor.ad, phase);
            var adBG = Color.Lerp(startBillboardBG, levelsDB.GetLevel(currentStadium).billboardColor.bg, phase);
            RefreshBillboardMaterials(adText, adBG);

            yield return null;
        }        
    }

    private void RefreshBillboardMaterials(Color textColor, Color bgColor)
    {
        billboardTextMaterial.color = textColor;
        billboardBackgroundMaterial.color = bgColor;
    }

    /// <summary>
    /// Writes the current config into the shared materials; the floor shader blends between its
    /// base and destination textures through _Phase.
    /// </summary>
    private void RefreshMaterials(float phase)
    {
        foreach (var material in trampolineMaterials)
        {
            material.SetColor("_R", currentLevelConfig.trampoline);
        }
        
        basketMaterial.SetColor("_R", currentLevelConfig.basketCurve);
        basketMaterial.SetColor("_G", currentLevelConfig.basketUp_Mid);

        boxMaterial.color = currentLevelConfig.box;
        basketMidMaterial.color = currentLevelConfig.basketUp_Mid;
        basketDownMaterial.color = currentLevelConfig.basketDown;
        basketLineMaterial.color = currentLevelConfig.basketLine;
        basketCoffinMaterial.color = currentLevelConfig.basketCoffin;

        outMaterial.color = currentLevelConfig.outs;
        outLineMaterial.color = currentLevelConfig.outLines;

        foregroundMaterial.color = currentLevelConfig.foreground;
        
        SetDestinationFloorTexture(currentLevelConfig.floor);
        floorMaterial.SetFloat("_Phase", phase);
    }

    private void SetBaseFloorTexture(LevelDB.FloorConfig floor)
    {
        SetFloorProperties("_BaseTexture", "_RepeatX1", "_RepeatY1", floor);
    }

    private void SetDestinationFloorTexture(LevelDB.FloorConfig floor)
    {
        SetFloorProperties("_DestinationTexture", "_RepeatX2", "_RepeatY2", floor);
    }

    /// <summary>
    /// The same helper sets either texture slot of the floor shader together with that slot's
    /// tiling values.
    /// </summary>
    private void SetFloorProperties(string textureProperty, string tilingXProperty, string tilingYProperty, LevelDB.FloorConfig floor)
    {
        floorMaterial.SetTexture(textureProperty, floor.texture);
        floorMaterial.SetFloat(tilingXProperty, floor.tiling.x);
        floorMaterial.SetFloat(tilingYProperty, floor.tiling.y);
    }
}
