/*
 * Static helpers: a random enum pick, delayed destruction run through a shared proxy's coroutine,
 * a handheld-platform check, lenient int parsing and a file: URL prefix.
 */
using UnityEngine;
using System.Collections;
using System;

public static class CustomUtil
{
    public static T RetrieveRandomEnum<T>()
    {
        Array values = Enum.GetValues(typeof(T));
        // The integer Range excludes the upper bound, so every declared value can be picked with
        // equal chance.
        int random = UnityEngine.Random.Range(0, values.Length);
        return (T)values.GetValue(random);
    }

    public static void DestroyOnTime(float time, GameObject gameObject)
    {
        // The coroutine runs on the proxy because the target is deactivated at once and could not
        // keep running a coroutine of its own.
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(DetroyOnTimeCoroutine(time, gameObject));
    }

    static IEnumerator DetroyOnTimeCoroutine(float time, GameObject gameObject)
    {
        // The object disappears immediately and is destroyed only after the delay.
        gameObject.SetActive(false);

        yield return new WaitForSeconds(time);
        
        UnityEngine.Object.Destroy(gameObject);
    }

    public static bool IsDeviceHandheld()
    {
        bool isHandheld = false;
        isHandheld = isHandheld || Application.platform == RuntimePlatform.Android;
        isHandheld = isHandheld || Application.platform == RuntimePlatform.IPhonePlayer;
        return isHandheld;
    }

    // TEXT PARSERS

    public static int TryParseInt(string intString)
    {
        // Returns 0 for null, empty or non-numeric text, because TryParse leaves result at 0 when
        // it fails.
        int result = 0;
        int.TryParse(intString, out result);
        return result;
    }

    public static string RetrievePathWithWWWFormat(string path)
    {
        return "file:" + path;
    }
}
