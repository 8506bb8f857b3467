/*
 * Helper extensions for Unity objects: copies of vectors and colors with one component replaced,
 * searches up the transform hierarchy, prefab instantiation under a parent, GET query-string
 * building, and getting a mesh to edit in both edit mode and play mode.
 */
using System;
using UnityEngine;

public static class CUtils
{
    public static Vector3 WithX(this Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }
    public static Vector3 WithY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }
    public static Vector3 WithZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }
    public static Vector3 WithXY(this Vector3 vector, float x, float y)
    {
        return new Vector3(x, y, vector.z);
    }
    public static Color WithAlpha(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    /// <summary>
    /// Checks the object itself first, then each ancestor, and stops at the first match; returns
    /// null when none up to the root has a T.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        Transform parentRef = go.transform;
        T component = null;

        do
        {
            component = parentRef.GetComponent<T>();
            parentRef = parentRef.parent;
        } while (component == null && parentRef != null);

        return component;
    }

    /// <summary>
    /// Unlike the overload above, this tests every T on each level, not just the first one, and
    /// returns the first that passes the predicate.
    /// </summary>
    public static T FindInParents<T>(GameObject go, Predicate<T> predicate) where T : Component
    {
        Transform parentRef = go.transform;

        while (parentRef != null)
        {
            foreach (T c in parentRef.GetComponents<T>())
            {
                if (predicate(c))
                    return c;
            }
            parentRef = parentRef.parent;
        }

        return null;
    }

    /// <summary>
    /// Setting parent keeps the world pose, so the clone's local position and scale, and its world
    /// rotation, are reset afterwards. The index is zero-padded: index 7 becomes "Item 007". The
    /// result is null if the prefab has no T.
    /// </summary>
    public static T InstantiateIndexedChild<T>(this Transform parent, GameObject prefab, int index, string name = "Item") where T: Component
    {
        GameObject clone = GameObject.Instantiate(prefab) as GameObject;
        T comp = clone.GetComponent<T>();
        clone.name = string.Format( "{0} {1:000}", name, index );
        clone.transform.parent = parent;
        clone.transform.rotation = Quaternion.identity;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localScale = Vector3.one;

        return comp;
    }

    public static T InstantiateNamedChild<T>(this Transform parent, GameObject prefab, string name = "Item") where T : Component
    {
        GameObject clone = GameObject.Instantiate(prefab) as GameObject;
        T comp = clone.GetComponent<T>();
        clone.name = name;
        clone.transform.parent = parent;
        clone.transform.rotation = Quaternion.identity;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localScale = Vector3.one;

        return comp;
    }

    /// <summary>
    /// args holds name/value pairs and must have an even length; pairs with a null value are
    /// dropped. For example, ("scores", "id", 5, "tag", null, "page", 2) gives
    /// "scores?id=5&amp;page=2". Values are inserted with their ToString form, without escaping.
    /// </summary>
    public static string CreateGetUrl( string url, params object[] args )
    {
        string result = url;
        bool first = true;

        for (int i = 0; i < args.Length; i += 2 )
        {
            string name = args[i] as string;
            object arg = args[i + 1];

            if (arg == null)
                continue;

            result += string.Format("{0}{1}={2}", first ? "?" : "&" , name, arg);
            first = false;
        }

        return result;
    }

    public static Mesh GetMeshForEdit(this MeshFilter meshFilter)
    {
        // In edit mode, the filter gets its own copy of the shared mesh, so the asset is not
        // changed; that copy keeps its existing data.
        if (Application.isEditor && !Application.isPlaying)
        {
            Mesh targetMesh = null;

            if (meshFilter.sharedMesh == null)
            {
                targetMesh = new Mesh();
            }
            else
            {
                targetMesh = (Mesh)GameObject.Instantiate(meshFilter.sharedMesh);
            }
            meshFilter.sharedMesh = targetMesh;
            return targetMesh;
        }
        else
        {
            // At runtime MeshFilter.mesh gives an instance for this filter, and it is cleared, so
            // callers always start from an empty mesh.
            Mesh targetMesh = meshFilter.mesh;
            targetMesh.Clear();
            return targetMesh;
        }
    }
}
