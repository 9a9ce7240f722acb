/*
 * Initializes a scene's canvas animations, then starts only those without a supervisor; scheduled
 * ones are started by their parent's scheduler. Init must run before StartAnimations, and
 * GetAnimationObjectsFromScene fills the list from the scene.
 */
using UnityEngine;

public class SceneCanvasAnimationsInitializer : MonoBehaviour {

    [SerializeField]
    private BaseCanvasAnimation[] animations;


    public void Init(bool restartOnInit = true) {
        foreach (var animation in animations) {
            animation.Init(restartOnInit);
        }
    }

    public void StartAnimations() {
        foreach (var animation in animations) {
            if (!animation.IsScheduled) {
                animation.StartAnimation();
            }
        }
    }

    public void GetAnimationObjectsFromScene() {
        var animations = FindObjectsOfType<BaseCanvasAnimation>();
        this.animations = animations;
    }

}
