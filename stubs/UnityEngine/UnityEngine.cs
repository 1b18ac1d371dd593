// Stand-in for the Unity engine: only the members that the launcher's scripts and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class MonoBehaviour
    {
        // Runs the coroutine through at once: what it yields is already done.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
            Thread.Sleep((int)(seconds * 1000));
        }
    }

    public class GameObject
    {
        readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // Calls the method of that name on each component, private ones too.
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour component in components)
            {
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
        }
    }

    public static class Screen
    {
        // There is no window here: nothing to size.
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class Application
    {
        // There is no browser here: the address is printed on a line of its own.
        public static void OpenURL(string url)
        {
            Console.WriteLine(url);
        }

        public static void Quit()
        {
            Environment.Exit(0);
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            MemoryStream stream = new MemoryStream();
            new DataContractJsonSerializer(obj.GetType()).WriteObject(stream, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        // Makes the object without running a constructor, as the engine does.
        public static T FromJson<T>(string json)
        {
            return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(json)));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text;
    }

    public class Slider { }
}

namespace UnityEngine.Networking
{
    public class DownloadHandlerFile
    {
        public readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }
    }

    public class UnityWebRequest
    {
        public const string kHttpVerbGET = "GET";
        public enum Result { Success, ConnectionError, ProtocolError }

        readonly string url;
        public DownloadHandlerFile downloadHandler;
        public Result result;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
        }

        // Fetches the address into the handler's file; the request is done when this returns.
        public UnityWebRequest SendWebRequest()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(downloadHandler.path));
            try
            {
                new WebClient().DownloadFile(url, downloadHandler.path);
                result = Result.Success;
            }
            catch (WebException e)
            {
                result = e.Status == WebExceptionStatus.ProtocolError ? Result.ProtocolError : Result.ConnectionError;
            }
            return this;
        }
    }
}
