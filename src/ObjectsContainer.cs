/*
 * Pools instances of the listed prefabs. Init creates containerSize inactive instances,
 * GetNextObject hands out the first available one, and EndUsing returns it. Instances move between
 * the available and in-use lists, and the pool grows by one whenever a request finds none
 * available.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsContainer : MonoBehaviour {

    [SerializeField]
    private List<GameObject> prefabs;
    [SerializeField]
    private Transform objectsHolder;
    [SerializeField]
    private int containerSize;

    private List<Transform> availableObjects;
    private List<Transform> objectsInUse;


    public void Init() {
        availableObjects = new List<Transform>();
        objectsInUse = new List<Transform>();

        Fill();
    }

    public void Restart() {
        if (objectsInUse.Count > 0) {
            while (objectsInUse.Count > 0) {
                // Each EndUsing call removes the first element, so the loop ends once every object
                // has been returned.
                EndUsing(objectsInUse[0]);
            }
        }

        objectsInUse.Clear();
    }

    public T GetNextObject<T>() {
        if (availableObjects.Count == 0) {
            AddNewObject();
        }

        Transform nextObj = availableObjects[0];
        StartUsing(nextObj);

        // The object stays inactive and parented where it was; the caller activates and places it.
        // Returns null if the object has no T component.
        return nextObj.GetComponent<T>();
    }


    public void EndUsing(Transform objectInUse) {
        if (objectInUse != null) {
            objectsInUse.Remove(objectInUse);
            availableObjects.Add(objectInUse);
            objectInUse.gameObject.SetActive(false);
            // Returned objects are parented to this container, not to objectsHolder.
            objectInUse.SetParent(transform);
        }
    }


    private void Fill() {
        availableObjects = new List<Transform>();
        objectsInUse = new List<Transform>();

        for (int i = 0; i < containerSize; i++) {
            AddNewObject();
        }
    }

    private void AddNewObject() {
        GameObject generatedObject = Instantiate(prefabs.RandomElement());

        Transform nextObj = generatedObject.GetComponent<Transform>();
        availableObjects.Add(nextObj);
        nextObj.gameObject.SetActive(false);
        nextObj.SetParent(objectsHolder);
    }

    private void StartUsing(Transform instandiatedObject) {
        if (instandiatedObject != null) {
            availableObjects.Remove(instandiatedObject);
            objectsInUse.Add(instandiatedObject);
        }
    }
}
