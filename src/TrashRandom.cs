/*
 * Picks one child variant by index and shows it: enabled in place when the parent's name contains
 * "Factory", otherwise spawned as an unparented copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrashRandom : MonoBehaviour
{
    /// <summary>
    /// Holds the last wrapped index chosen by SetTrashType.
    /// </summary>
    public int randomIndex = 0;
    public List<GameObject> trashTypes;
    private void Start()
    {

    }

    void Update()
    {

    }
    [ContextMenu("AddTrashTypes")]
    public void AddTrashTypes()
    {
        trashTypes.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            trashTypes.Add(transform.GetChild(i).gameObject);
        }
    }
    public void SetTrashType(int targetIndex)
    {
        if (trashTypes.Count == 0)
        {
            return;
        }
        // Wraps the index, e.g. 7 with 3 variants picks 1; a negative index leaves a negative
        // remainder and matches none.
        randomIndex = targetIndex % trashTypes.Count;
        // Only the matching variant is acted on; the others keep their current active state.
        for (int i = trashTypes.Count - 1; i >= 0; --i)
        {
            if (i == randomIndex)
            {
                // Needs a parent transform, since its name is read here.
                if (transform.parent.name.Contains("Factory")) //工廠關閉不要 Instatiate
                    trashTypes[i].SetActive(true);
                else
                {
                    // The copy takes the variant's world position and rotation, is detached from
                    // any parent and is activated.
                    var spawnItem = (GameObject)Instantiate(trashTypes[i], trashTypes[i].transform.position, trashTypes[i].transform.rotation);
                    spawnItem.transform.parent = null;
                    spawnItem.gameObject.SetActive(true);

                }
            }
        }
    }
}
