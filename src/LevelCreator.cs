/*
 * Editor-only level assembly, run from the component's context menu. It randomly chooses which
 * mission and final objects stay, moves the start point, and destroys all the others.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelCreator : MonoBehaviour
{
    public List<GameObject> missionlist;
    public List<GameObject> finallist;
    public Transform startpoint;
    public int number = 4;
    private void Start()
    {

    }

    private void Update()
    {

    }
    [ContextMenu("CreatLevel")]
    void CreartLevel()
    {
        for (int i = 0; i < number; i++)
        {
            // Entries removed from the list are the ones kept in the scene, because everything
            // still in the list is destroyed at the end. The integer Random.Range excludes its
            // upper bound.
            missionlist.RemoveAt(Random.Range(0, missionlist.Count));
        }
        int ran = Random.Range(0, missionlist.Count);
        // The start point copies the pose of one leftover mission, which is destroyed below. It is
        // then raised 2.5 units along its own up axis.
        startpoint.position = missionlist[ran].transform.position;
        startpoint.rotation = missionlist[ran].transform.rotation;
        finallist.RemoveAt(Random.Range(0, finallist.Count));
        startpoint.Translate(0, 2.5f, 0);
        foreach (var item in missionlist)
        {
            DestroyImmediate(item);
        }
        foreach (var item in finallist)
        {
            DestroyImmediate(item);
        }
    }


}
