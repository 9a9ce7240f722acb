/*
 * Generic spawner that instantiates prefabs under one parent and keeps track of them. It gives
 * each spawned object a delete callback through Init and lists it, so Restart can destroy them
 * all. Init must run first and clears any earlier objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnviroObjectsManager<T> where T : MonoBehaviour, IEnviroObject {

    private GameObject objectPrefab;
    private Transform objectsParent;

    private List<T> spawnedObjects;


    public void Init(GameObject objectPrefab, Transform objectsParent) {
        this.objectPrefab = objectPrefab;
        this.objectsParent = objectsParent;
        spawnedObjects = new List<T>();
        Restart();
    }

    public void Restart() {
        ClearObjects();
    }

    public T SpawnObjectBase(GameObject objectPrefab) {
        // The prefab must carry a T component, since the result is used at once.
        T newObject = GameObject.Instantiate(objectPrefab).GetComponent<T>();
        newObject.transform.SetParent(objectsParent);
        // The object receives DeleteAndDestroyObject, so it can remove itself from the list and
        // the scene.
        newObject.Init(DeleteAndDestroyObject);
        spawnedObjects.Add(newObject);
        return newObject;
    }

    public T SpawnObject() {
        return SpawnObjectBase(objectPrefab);
    }

    public T SpawnObjectWithPrefab(GameObject prefab) {
        return SpawnObjectBase(prefab);
    }



    private void ClearObjects() {
        // Iterates a copy because DeleteAndDestroyObject removes entries from spawnedObjects
        // during the loop.
        new List<T>(spawnedObjects).ForEach(x => {
            DeleteAndDestroyObject(x);
        });
        spawnedObjects = new List<T>();
    }


    private void DeleteAndDestroyObject(MonoBehaviour objectToDelete) {
        // The cast throws InvalidCastException for an object that is not a T.
        spawnedObjects.Remove((T)objectToDelete);
        GameObject.Destroy(objectToDelete.gameObject);
    }


}
