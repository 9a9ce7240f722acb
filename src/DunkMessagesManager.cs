/*
 * Wraps a spawner for dunk messages shown on the canvas given in Init. It spawns either a custom
 * prefab, whose text is left as it is, or a "great" or "too early" text message using serialized
 * colors and font sizes.
 */
using UnityEngine;

public class DunkMessagesManager : MonoBehaviour, DunkMessageSpawner
{
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private Color greatTopColor;
    [SerializeField]
    private Color greatBotColor;
    [SerializeField]
    private Color tooEarlyTopColor;
    [SerializeField]
    private Color tooEarlyBotColor;
    [SerializeField]
    private float greatFontSize = 70;
    [SerializeField]
    private float tooEarlyFontSize = 60;

    private EnviroObjectsManager<DunkMessage> spawner;
    private Canvas canvas;

    public void Init(Canvas canvas)
    {
        this.canvas = canvas;
        spawner = new EnviroObjectsManager<DunkMessage>();
        spawner.Init(prefab, transform);
    }

    public void Restart()
    {
        spawner.Restart();
    }

    public DunkMessage SpawnDunkMessage(GameObject objectPrefab)
    {
        // This path skips the text setup, so the prefab's own text is shown.
        DunkMessage message = spawner.SpawnObjectWithPrefab(objectPrefab);
        message.CustomInit(canvas);
        return message;
    }

    public DunkMessage SpawnDunkMessage()
    {
        return SpawnMessage("great", greatTopColor, greatBotColor, greatFontSize);
    }

    public DunkMessage SpawnTooEarlyMessage()
    {
        return SpawnMessage("too early", tooEarlyTopColor, tooEarlyBotColor, tooEarlyFontSize);
    }

    private DunkMessage SpawnMessage(string messageText, Color topColor, Color botColor, float fontSize)
    {
        DunkMessage message = spawner.SpawnObject();
        message.CustomInit(messageText, topColor, botColor, fontSize, canvas);

        return message;
    }
}
