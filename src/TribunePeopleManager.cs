/*
 * Drives a stand of crowd sprites. Init collects the child TribuneFan components, gives each a
 * random texture set, adds camera flashes to a random share of fans, sets sorting orders and
 * subscribes to player state changes. Fans react randomly with happy or sad animations to the
 * DunkFinish and RagDoll states. The dunk callbacks start flashes on fans near the camera or stop
 * them all. SetFansInitialTint stores a base colour per renderer, which ApplyFansTintMultipler
 * then multiplies, so it must be called first.
 */
using System;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TribunePeopleManager : MonoBehaviour
{
    public enum TribuneLocation
    {
        Near = 0,
        Far = 1
    }

    [SerializeField] private TribuneLocation tribuneLocation;
    [SerializeField] private AnimationCurve moveCurve;
    [SerializeField] private SpriteRenderer seatSpr;
    [SerializeField] private Sprite flashSprite;

    [SerializeField]
    private float hasFlashCameraProb = 0.5f;
    [SerializeField]
    private float flashWaitMin = 2f;
    [SerializeField]
    private float flashWaitMax = 4f;

    public List<TribuneFan> fans;
    private List<CameraFlashes> cameraFlashesh;
    private float happyChance = 0.5f; //0.5
    private float moveChance = 0.5f;
    private float sadChance = 0.5f;
    private float randomFanChance = 1.1f;

    private Dictionary<SpriteRenderer, Color> colorMapper;
    public void Init(LevelDB.FanTextures fanTextures, LevelDB.FanTextures randomFanTextures)
    {
        fans = GetComponentsInChildren<TribuneFan>().ToList();

        cameraFlashesh  = new List<CameraFlashes>();

        PlayerStateManager.OnPlayerStateChanged += OnPlayerStateChanged;

        foreach (TribuneFan fan in fans)
        {
            bool isRandomFanSkin = UnityEngine.Random.Range(0f, 1f) <= randomFanChance;
            InitFan(fan, isRandomFanSkin ? randomFanTextures : fanTextures);
            // Each fan gets flashes with probability hasFlashCameraProb, so at 0.5 about half of
            // them do.
            if (UnityEngine.Random.value < hasFlashCameraProb)
            {
                var cameraFlashesh = fan.gameObject.AddComponent<CameraFlashes>();
                cameraFlashesh.Init(flashSprite);
                this.cameraFlashesh.Add(cameraFlashesh);

            }
            

            var spriteRenderer = fan.GetComponent<SpriteRenderer>();
            spriteRenderer.sortingOrder = 60- orderAdd;


        }

        // orderAdd is static, so it is shared by all stands and not reset here; each Init lowers
        // orders by 2: the first stand gets fans 60 and seat 59, the second fans 58 and seat 57,
        // keeping each seat just below its fans.
        seatSpr.sortingOrder = 60 - orderAdd - 1;
        orderAdd += 2;
    }
    static int orderAdd = 0;

    public void SetSeatColor(Color color)
    {
        seatSpr.color = color;
    }

    public Color GetSeatColor()
    {
        return seatSpr.color;
    }

    public void ApplyFansTintMultipler(Color col)
    {
        foreach (var item in colorMapper)
        {
            // Multiplies the stored base colour, not the current one, so repeated calls don't
            // build on each other; alpha is forced back to 1.
            var col2 = item.Value * col;
            col2.a = 1;
            item.Key.color = col2;
        }
    }
    public void SetFansInitialTint(Color tint)
    {
        colorMapper = new Dictionary<SpriteRenderer, Color>();

        foreach (TribuneFan fan in GetComponentsInChildren<TribuneFan>())
        {
            // Each fan gets the tint scaled by a random brightness from 0.6 to 1; the scaling also
            // scales alpha, so alpha is reset to 1.
            var col = tint * UnityEngine.Random.Range(0.6f, 1f);
            col.a = 1f;
            var renderer = fan.GetComponent<SpriteRenderer>();
            renderer.color = col;
            colorMapper.Add(renderer, renderer.color);
        }
        tint.a = 1;
        this.SetSeatColor(tint);
        colorMapper.Add(seatSpr, tint);
    }

    private void PrepareColorMappers()
    {
       

    }

    private void InitFan(TribuneFan fan, LevelDB.FanTextures textures)
    {
        // One index is used for idle, happy and sad so a fan's three textures match; the happy and
        // sad arrays must be at least as long as idle.
        int index = UnityEngine.Random.Range(0, textures.idle.Length);
        fan.Init(textures.idle[index], textures.happy[index], textures.sad[index], moveCurve);
    }

    public void OnDunkFailed()
    {
        // Unity's overloaded == makes this true once the component is destroyed, so a late
        // callback returns here.
        if (this == null)
            return;
        cameraFlashesh.ForEach(v => { v.ForceStopFlashesh(); });
    }

    public void OnDunkFinished()
    {
        if (this == null)
            return;
        cameraFlashesh.ForEach(v => { v.ForceStopFlashesh(); });
    }

    public void OnDunkStarted(CameraController gameplayCamController)
    {
        if (this == null)
            return;
        cameraFlashesh.ForEach(v =>
        {
            // Flashes start only for fans between the camera's left pivot and 7 units past the
            // right viewport edge at depth 15, each after its own random delay between
            // flashWaitMin and flashWaitMax.
            bool isSiable = v.transform.position.x > (gameplayCamController.GetLeftPivot().position.x) && v.transform.position.x < gameplayCamController.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 0, 15)).x + 7;
         if(isSiable)
            v.StartFlash(UnityEngine.Random.Range(flashWaitMin, flashWaitMax));
        });
    }

    private void OnDestroy()
    {
        PlayerStateManager.OnPlayerStateChanged -= OnPlayerStateChanged;
    }

    #region Fan State Change

    private void OnPlayerStateChanged(PlayerState previousState, PlayerState currentState, PlayerCommand command)
    {
        if (currentState == PlayerState.DunkFinish)
        {
            MakeThemHappy();
        }

        if (currentState == PlayerState.RagDoll)
        {
            MakeThemSad();
        }
    }

    private void MakeThemHappy()
    {
        foreach (var fan in fans)
        {
            if (UnityEngine.Random.Range(0f, 1f) < happyChance)
            {
                fan.MakeHappy(UnityEngine.Random.Range(0f, 1f) < moveChance);
            }
        }
    }

    private void MakeThemSad()
    {
        foreach (var fan in fans)
        {
            if(UnityEngine.Random.Range(0f, 1f) < sadChance && fan != null && fan.gameObject !=null)
            {
                fan.MakeSad();
            }
        }
    }

    #endregion
}
