/*
 * Collects components by type name under a list of root transforms, for SelectorCondition
 * subclasses to cull. It also holds static helpers. Some build "t:" type filter strings from types
 * or AssetType values, and others decide which asset types count as sub-assets. The rest handle
 * hierarchy tasks: min/max bounds, ancestor lookups and renaming an object with its child count.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;



public class GameObjectSelector : MonoBehaviour
{

    public enum AssetType
    {
        Scene,
        Model,
        Prefab,
        Script,
        AudioMixer,
        AudioClip,
        Mesh,
        Material,
        Shader,
        Texture,
        Sprite,
        Font,
        GUISkin,
        AnimationClip,
        RuntimeAnimatorController,
        PhysicMaterial,

    }
    public string targetTypeName = "Transform";
    public List<Component> results = new List<Component>();
    public bool includeInactive = true;
    public List<Transform> roots = new List<Transform>();



    /// <summary>
    /// Seeds roots with this object's own transform.
    /// </summary>
    public void Reset()
    {
        roots.Add(transform);

    }

    [ContextMenu("SearchType")]
    public void SearchType()
    {
        if (roots == null)
        {
            return;
        }
        // Results are rebuilt from scratch on each search. A component under two listed roots,
        // such as a root and its own child, is added once per root.
        results.Clear();
        for (int i = 0; i < roots.Count; i++)
        {
            results.AddRange (roots[i].gameObject.GetComponentsInChildren(targetTypeName, includeInactive));
         
        }

    }


    public static string GetFilterStr<T>() where T:Object {
        System.Type type = typeof(T);
       return GetFilterStr(type);
    }
    public static string GetFilterStr(AssetType targetType)
    {
        return "t:" + targetType;
    }

    /// <summary>
    /// ToString gives the full type name, and only the part after the first dot is kept.
    /// "UnityEngine.Mesh" becomes "Mesh", while "UnityEngine.UI.Image" becomes "UI.Image". A name
    /// with no dot is kept whole, because IndexOf returns -1.
    /// </summary>
    public static string GetFilterStr(System.Type targetType)
    {
        string typeString=targetType.ToString ();
        typeString=typeString.Substring(typeString.IndexOf(".")+1);
        string typeFilterString =string.Empty;
        string header="t:";
        // Names that are AssetType members map directly. MonoBehaviour and MonoScript map to
        // Script, GameObject maps to Prefab, and any other name passes through unchanged.
        if (AssetType.IsDefined(typeof(AssetType), typeString))
        {
            typeFilterString = header + typeString;
        }
        else {
            if (typeString == "MonoBehaviour"||typeString=="MonoScript")
            {
                typeFilterString = header + AssetType.Script;
            }
            else if (typeString == "GameObject")
            {
                typeFilterString = header + AssetType.Prefab;
            }
            else
            {
                typeFilterString = header + typeString;
            }

        }
        // This overload appends a trailing space, but the AssetType overload does not.
        return typeFilterString+" ";
    }


    public static bool IsSubAssetType(AssetType assetType) {
        if (assetType == AssetType.Mesh)
        {
            return true;
        }
        else if (assetType == AssetType.Sprite)
        {
            return true;
        }
        else if (assetType == AssetType.AnimationClip)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Types whose trimmed name is not an AssetType member return false before parsing. Any parse
    /// exception is logged and also yields false.
    /// </summary>
    public static bool IsSubAssetType<T>() {
        string typeString = typeof(T).ToString();
        typeString = typeString.Substring(typeString.IndexOf(".") + 1);

        if (!AssetType.IsDefined(typeof(AssetType), typeString))
        {
            return false;
        }
        try
        {
            AssetType currentType = (AssetType)System.Enum.Parse(typeof(AssetType), typeString);
            return IsSubAssetType(currentType);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
        return false;
    }
    /// <summary>
    /// Component-wise minimum. Combined with CheckMaxPosiiton, it grows a bounding box one point at
    /// a time.
    /// </summary>
    public static Vector3 CheckMinPosiiton(Vector3 current, Vector3 min)
    {
        min.x = Mathf.Min(current.x, min.x);
        min.y = Mathf.Min(current.y, min.y);
        min.z = Mathf.Min(current.z, min.z);
        return min;
    }
    public static Vector3 CheckMaxPosiiton(Vector3 current, Vector3 max)
    {
        max.x = Mathf.Max(current.x, max.x);
        max.y = Mathf.Max(current.y, max.y);
        max.z = Mathf.Max(current.z, max.z);
        return max;
    }
    /// <summary>
    /// Walks up from currentRoot until targetChild lies under it, or is that transform itself, and
    /// returns that ancestor. It returns null if no ancestor qualifies, and returns currentRoot
    /// unchanged if targetChild is null.
    /// </summary>
    public static Transform GetRootParent(Transform currentRoot, Transform targetChild)
    {
        while (targetChild != null && currentRoot != null)
        {
            if (targetChild.IsChildOf(currentRoot))
            {
                return currentRoot;
            }
            else
            {
                currentRoot = currentRoot.parent;
            }

        }
        return currentRoot;
    }
    /// <summary>
    /// Recursively tests targetTransform and then each of its parents against the list. A null
    /// transform ends the recursion with false.
    /// </summary>
    public static bool IsParentContain(List<Transform> list, Transform targetTransform)
    {
        bool flag = false;
        if (targetTransform != null)
        {
            if (list.Contains(targetTransform))
            {
                flag = true;
            }
            if (!flag)
            {
                flag = IsParentContain(list, targetTransform.parent);
            }
        }
        return flag;
    }

    public static void RenameWithChildCount(GameObject targetGameObject) {
      string newName=  targetGameObject.name;
        int currentIndex= indexOfCountId(newName);
        int numberLength = 0;

        // The pad width is the digit count of childCount, so the "D" format adds no leading zeros.
        // For 12 children the format is D2, giving "12". For 0 or 1 children the format is D0.
        if (targetGameObject.transform.childCount > Mathf.Pow (10, numberLength)) {
            numberLength = targetGameObject.transform.childCount.ToString ().Length;
        }
        if (currentIndex != -1)
        {
            // A trailing ":number" found by indexOfCountId is replaced, so "Group:3" with 12
            // children becomes "Group:12". Otherwise the suffix is appended.
            newName = newName.Substring(0, currentIndex) + ":" + targetGameObject.transform.childCount.ToString("D"+numberLength);
        }
        else
        {
            newName = newName+ ":" + targetGameObject.transform.childCount.ToString("D" + numberLength);
        }

        targetGameObject.name = newName;
    }

    /// <summary>
    /// Scans every colon without stopping, so the result is the lowest index whose remaining text
    /// parses as an int. In "a:1:2" that is 3, since "1:2" fails to parse. It returns -1 if no
    /// colon qualifies.
    /// </summary>
    public static int indexOfCountId(string str)
    {
        int reuslt = -1;
        int value = -1;
        for (int i = str.Length-1; i>=0; i--)
        {
            if (str[i] == ':')
            {
                if (i + 1 < str.Length && int.TryParse(str.Substring(i + 1), out value))
                {
                    reuslt = i;
                }

            }

        }
        return reuslt;
    }


    public static GameObject FirstOrLastChildren(Transform root,int index)
    {
        if (root.childCount < 1)
        {
            return null;
        }
        else
        {
            // Even indices pick the first child and odd ones the last; negative odd values also
            // give the last, since -1 % 2 is -1.
            if (index % 2 == 0)
            {
                return root.GetChild(0).gameObject;
            }
            else {
                return root.GetChild(root.childCount-1).gameObject;
            }
        }
    }


    public static void SetParent(Transform current, Transform targetParent)
    {
        current.SetParent(targetParent);
    }

}
