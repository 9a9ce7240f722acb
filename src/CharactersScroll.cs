/*
 * Shows one store character at a time on a horizontal strip and animates moves between them in the
 * order given by CharactersInfoDB. Next and Previous spawn the neighbouring StoreCharacter one
 * step away on the holder, then slide the holder. Halfway through the slide the selection changes
 * and onCharacterChanged fires; when the slide ends every other spawned character is destroyed.
 * destinationCharacterType tracks the target, so indexes and end checks follow where the scroll is
 * heading, not what is on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CharactersScroll : MonoBehaviour, ScrollNavigation, CharactersScrollItf, ISelectedCharacter, RefreshableScroll
{
  [SerializeField]
  private CanvasScaler canvasScaler;
  [SerializeField]
  private Transform holder;
  [SerializeField]
  private StoreCharacter characterPrefab;
  [SerializeField]
  private float scrollDuration;
  [SerializeField]
  private AnimationCurve changeCharacterCurve;
  [SerializeField]
  private ScrollButtons buttons;

  private List<CharacterType> scrollOrder;
  private List<StoreCharacter> visualCharacters;

  private Vector3 scrollDestPosition;
  private CharacterType destinationCharacterType;
  private StoreCharacter destinationVisualCharacter;
  private Coroutine scrollCoroutine = null;

  private Action<StoreCharacter> onCharacterChanged;

  public CharacterType SelectedCharacterType { get; private set; }
  public StoreCharacter SelectedCharacterVisual { get; private set; }

  /// <summary>
  /// Points toward +x; the step is 1.3 reference widths, e.g. a width of 1080 gives 1404 units, so
  /// neighbours sit fully off screen.
  /// </summary>
  private Vector3 LeftScrollDistance
  {
    get
    {
      return Vector3.right * canvasScaler.referenceResolution.x * 1.3f;
    }
  }

  private Vector3 RightScrollDistance
  {
    get
    {
      return Vector3.left * canvasScaler.referenceResolution.x * 1.3f;
    }
  }

  /// <summary>
  /// scrollOrder must be loaded before ShowCharacter, which looks the character up in it; the
  /// callback fires once here for the first character.
  /// </summary>
  public void Init(CharacterType currentSelectedCharacter, Action<StoreCharacter> onCharacterChanged)
  {
    this.onCharacterChanged = onCharacterChanged;
    visualCharacters = new List<StoreCharacter>();
    scrollOrder = CharactersInfoDB.Instance.GetCharactersOrderInStore();
    ShowCharacter(currentSelectedCharacter);
    buttons.Init(this);
  }

  void RefreshableScroll.Refresh()
  {
    // Re-sends the current visual so listeners rebuild their UI, then reloads the order and
    // updates the arrow skins.
    onCharacterChanged(SelectedCharacterVisual);
    scrollOrder = CharactersInfoDB.Instance.GetCharactersOrderInStore();
    buttons.Refresh();
  }

  public void Next()
  {
    if (!IsLastCharacter())
    {
      StoreCharacter toCharacter = AddCharacterAsNext(scrollOrder[GetCurrentCharacterIndex() + 1]);
      destinationCharacterType = toCharacter.Type;
      ScrollDistance(RightScrollDistance, toCharacter);
    }
    else
    {
      // At the last character, slides away and back toward the current destination visual, so the
      // selection stays the same.
      StartCoroutine(ScrollThereAndBackCor(RightScrollDistance, LeftScrollDistance, destinationVisualCharacter));
    }
  }

  public void Previous()
  {
    if(!IsFirstCharacter())
    {
      StoreCharacter toCharacter = AddCharacterAsPrevious(scrollOrder[GetCurrentCharacterIndex() - 1]);
      destinationCharacterType = toCharacter.Type;
      ScrollDistance(LeftScrollDistance, toCharacter);
    }
    else
    {
      StartCoroutine(ScrollThereAndBackCor(LeftScrollDistance, RightScrollDistance, destinationVisualCharacter));
    }
  }

  public void ScrollTo(CharacterType type)
  {
    if (scrollOrder.Contains(type))
    {
      // Each Next or Previous call moves destinationCharacterType one step synchronously, so the
      // loop ends after as many calls as the index difference, and the slides chain into one
      // longer move through ScrollDistance.
      while (destinationCharacterType != type)
      {
        if (GetCurrentCharacterIndex() < scrollOrder.IndexOf(type))
        {
          Next();
        }
        else
        {
          Previous();
        }
      }
    }
    else
    {
      Debug.LogError(string.Format("Character {0} is not available in scroll!", type.ToString()));
    }
  }

  public bool IsLastCharacter()
  {
    return GetCurrentCharacterIndex() == scrollOrder.Count - 1;
  }

  public bool IsFirstCharacter()
  {
    return GetCurrentCharacterIndex() == 0;
  }

  /// <summary>
  /// The back move passes null so the destination visual stays the one set here, and its distance
  /// is added to the pending destination, returning the holder to where it started.
  /// </summary>
  private IEnumerator ScrollThereAndBackCor(Vector3 there, Vector3 back, StoreCharacter toCharacter)
  {
    destinationVisualCharacter = toCharacter;
    ScrollDistance(there, toCharacter);
    yield return new WaitForSeconds(0.01f);
    ScrollDistance(back, null);
  }

  private void ScrollDistance(Vector3 distance, StoreCharacter toCharacter)
  {
    if (toCharacter != null)
    {
      destinationVisualCharacter = toCharacter;
    }
    if(scrollCoroutine == null)
    {
      scrollCoroutine = StartCoroutine(Scroll(distance));      
    }
    else
    {
      StopCoroutine(scrollCoroutine);
      // The new slide starts from the holder's current position and ends at the old destination
      // plus the step; e.g. heading to −1404 while at −500, another Next gives a distance of
      // −2308, ending at −2808.
      scrollCoroutine = StartCoroutine(Scroll(scrollDestPosition + distance - holder.transform.localPosition));
    }
  }

  private IEnumerator Scroll(Vector3 distance)
  {
    float phase = 0f;
    bool wasEventTriggered = false;
    Vector3 scrollStartPostion = holder.transform.localPosition;
    scrollDestPosition = scrollStartPostion + distance;

    while (phase < 1)
    {
      // Phase runs from 0 to 1 over scrollDuration seconds and is shaped by the curve; e.g. a 0.5
      // s duration at 60 fps advances about 0.033 per frame.
      phase = Mathf.Clamp01(phase + (Time.deltaTime / scrollDuration));
      holder.transform.localPosition = Vector3.Lerp(
        scrollStartPostion, scrollDestPosition, changeCharacterCurve.Evaluate(phase));

      // The selection switches once, past the halfway point, while the two characters are
      // mid-swap.
      if (phase > 0.5f && !wasEventTriggered)
      {
        wasEventTriggered = true;
        SelectedCharacterType = destinationVisualCharacter.Type;
        SelectedCharacterVisual = destinationVisualCharacter;
        onCharacterChanged(destinationVisualCharacter);
      }
      yield return 0;
    }
    // Leaves only the selected visual on the holder once the slide ends.
    Clear(SelectedCharacterType);
  }

  private int GetCurrentCharacterIndex()
  {
    // Returns −1 if the destination is not in the current order.
    return scrollOrder.FindIndex(x => x == destinationCharacterType);
  }

  private void ShowCharacter(CharacterType character)
  {
    SelectedCharacterType = character;
    // Falls back to Lion when the given character is not in the store order.
    if(!scrollOrder.Contains(SelectedCharacterType))
    {
      SelectedCharacterType = CharacterType.Lion;
    }

    if(visualCharacters.Count > 0)
    {
      Clear();
    }

    StoreCharacter newCharacter = AddCharacterAsNext(SelectedCharacterType);
    SelectedCharacterType = SelectedCharacterType;
    SelectedCharacterVisual = newCharacter;
    destinationCharacterType = SelectedCharacterType;
    destinationVisualCharacter = newCharacter;
    onCharacterChanged(newCharacter);    
  }

  private StoreCharacter AddCharacterAsNext(CharacterType character)
  {
    StoreCharacter newCharacter = visualCharacters.FirstOrDefault(x => x.Type == character);
    if (newCharacter == null)
    {
      newCharacter = CreateNewCharacter(character);
      visualCharacters.Add(newCharacter);
      if (visualCharacters.Count > 1)
      {
        // The first visual stays at the origin; each later one sits one step to +x of the current
        // last.
        newCharacter.transform.localPosition = visualCharacters[visualCharacters.Count - 2].transform.localPosition + LeftScrollDistance;
      }
    }
    return newCharacter;
  }

  private StoreCharacter AddCharacterAsPrevious(CharacterType character)
  {
    StoreCharacter newCharacter = visualCharacters.FirstOrDefault(x => x.Type == character);
    if (newCharacter == null)
    {
      newCharacter = CreateNewCharacter(character);
      visualCharacters.Insert(0, newCharacter);
      if (visualCharacters.Count > 1)
      {
        // Inserted at the front and placed one step to −x of the old first.
        newCharacter.transform.localPosition = visualCharacters[1].transform.localPosition + RightScrollDistance;
      }
    }
    return newCharacter;
  }

  private StoreCharacter CreateNewCharacter(CharacterType character)
  {
    StoreCharacter newCharacter = Instantiate(characterPrefab.gameObject, holder).GetComponent<StoreCharacter>();
    newCharacter.Init(character);
    newCharacter.transform.localPosition = Vector3.zero;
    newCharacter.transform.localPosition = newCharacter.transform.localPosition.ChangeZ(60);
    newCharacter.transform.localScale = Vector3.one;
    return newCharacter;
  }

  private void Clear()
  {
    foreach (StoreCharacter character in visualCharacters)
    {
      Destroy(character.gameObject);
    }
    visualCharacters.Clear();
  }

  private void Clear(CharacterType exluding)
  {
    StoreCharacter excludingCharacter = null;
    foreach (StoreCharacter character in visualCharacters)
    {
      if(character.Type != exluding)
      {
        Destroy(character.gameObject);
      }
      else
      {
        excludingCharacter = character;
      }
    }
    visualCharacters.Clear();
    visualCharacters.Add(excludingCharacter);
  }
}
