/*
 * On Awake, replaces this object with a clone of replaceObj at the same position, rotation and
 * parent.
 */
using UnityEngine;

public class Replace : MonoBehaviour
{
    public GameObject replaceObj;
    void Awake()
    {
        Debug.Log("xdcfds");
        GameObject go = (GameObject)Instantiate(replaceObj, this.transform.position, this.transform.rotation);
        go.transform.parent = transform.parent;
        Destroy(gameObject);
    }
}
