/*
 * Holds the scene names that SceneLoading passes to its dropdowns.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneLoadingList : MonoBehaviour
{
    public List<string> sceneList = new List<string>();
    void Start()
    {
    }
}
