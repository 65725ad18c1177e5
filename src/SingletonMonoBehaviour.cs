/*
 * Instance finds the scene's object of type T on first read and caches it; while none exists,
 * every read searches again and logs an error.
 */
using UnityEngine;

//シーンに１つだけ置かれるマネージャーの基底クラス
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + " is not in the scene.");
                }
            }
            return instance;
        }
    }
}
