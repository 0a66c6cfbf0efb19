/*
 * Wraps the engine's Debug.Log, LogWarning and LogError, each with and without a context object,
 * behind the static isEnable switch. While the switch is false, every call is dropped, errors
 * included.
 */
using UnityEngine;

namespace Dabuger
{
    /// <summary>
    /// The game's logging switch: every message goes to the engine log only while isEnable is on.
    /// </summary>
    public class Dabug : MonoBehaviour
    {
        /// <summary>
        /// Static, so one setting covers every caller, and it starts switched on.
        /// </summary>
        public static bool isEnable = true;

        public static void Log(object message)
        {
            if (isEnable) Debug.Log(message);
        }

        public static void Log(object message, Object context)
        {
            if (isEnable) Debug.Log(message, context);
        }

        public static void LogError(object message)
        {
            if (isEnable) Debug.LogError(message);
        }

        public static void LogError(object message, Object context)
        {
            if (isEnable) Debug.LogError(message, context);
        }

        public static void LogWarning(object message)
        {
            if (isEnable) Debug.LogWarning(message);
        }

        public static void LogWarning(object message, Object context)
        {
            if (isEnable) Debug.LogWarning(message, context);
        }
    }
}
