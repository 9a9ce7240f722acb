/*
 * On wake, clones each listed prefab under this object and keeps the whole hierarchy alive across
 * scene loads. A context-menu entry deletes all PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalInitializer : Singleton<GlobalInitializer> {

    public List<Transform> m_globalsPrefab;

    protected override void Awakened() {
        base.Awakened();

        m_globalsPrefab.ForEach(v => {
            var _t = Instantiate(v);
            _t.SetParent(gameObject.transform);
        });
        DontDestroyOnLoad(gameObject);
    }

    [ContextMenu("Delete Player Prefs")]
    private void DeletePrefs() {
        PlayerPrefs.DeleteAll();
    }
}
