//Stand-in for the Unity engine: the scene objects that the game's scripts call, written from those calls
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        //The objects that Instantiate made and Destroy has not removed: what the engine would draw
        public static readonly List<GameObject> Instantiated = new List<GameObject>();

        //A new object copied from the prefab
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject();
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.up = original.transform.up;
            copy.SetActive(original.activeSelf);
            Instantiated.Add(copy);
            return copy;
        }

        /// <summary>
        /// Unity destroys the object after the frame; this stub just drops it from Instantiated.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            Instantiated.Remove(obj);
        }
    }

    public class MonoBehaviour : Object
    {
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 up = Vector3.up;
    }

    public class GameObject : Object
    {
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Camera : Object
    {
        public Transform transform = new Transform();
    }

    public static class Application
    {
        public static void Quit()
        {
            Environment.Exit(0);
        }
    }
}
