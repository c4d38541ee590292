using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What each scene file would hold for the scripts in src/: only the objects, components, tags,
/// poses and inspector fields that they look up or need, and the touch buttons' pointer entries.
/// </summary>
public static partial class Scenes
{
    public static bool Build(string scene)
    {
        switch (scene)
        {
            case "mainMenu": MainMenu(); return true;
        }
        return false;
    }

    /// <summary>Makes the object at path (and any missing parent) with these components.</summary>
    static GameObject O(string path, params Type[] components)
    {
        string[] parts = path.Split('/');
        Transform parent = null;
        GameObject g = null;
        for (int i = 0; i < parts.Length; i++)
        {
            Transform t = parent == null ? Engine.FindPath(parts[0])?.transform : parent.Find(parts[i]);
            bool last = i == parts.Length - 1;
            if (t == null)
            {
                g = new GameObject(parts[i], last ? components : new Type[0]);
                if (parent != null) g.transform.parent = parent;
            }
            else
            {
                g = t.gameObject;
                if (last) foreach (Type c in components) g.AddComponent(c);
            }
            parent = g.transform;
        }
        return g;
    }

    static T C<T>(string path) { return Engine.FindPath(path).GetComponent<T>(); }

    /// <summary>A touch button: pointer down and up call these.</summary>
    static GameObject Touch(string path, Action down, Action up)
    {
        GameObject g = O(path, typeof(Image), typeof(PointerRelay));
        PointerRelay r = g.GetComponent<PointerRelay>();
        r.down = down;
        r.up = up;
        return g;
    }

    static void MainMenu()
    {
        // Seven steps: 360 / 51.4 gives 7, so numStep is 6.
        O("Rotore_Select", typeof(Rotore)).GetComponent<Rotore>().rotateGradi = 51.4f;
        O("img_rotore", typeof(Image));
        O("img_rotor_back", typeof(Image));
        O("Canvas", typeof(LoadScene));
    }
}
