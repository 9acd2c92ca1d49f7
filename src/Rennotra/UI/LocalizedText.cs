using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Rennotra.UI
{
    /// <summary>
    /// A label whose text comes from the English table by key, with the arguments filled in.
    /// </summary>
    public class LocalizedText : MonoBehaviour
    {
        static readonly Dictionary<string, string> english = new Dictionary<string, string>
        {
            { "GOAL", "GOAL: ${0}" },
        };

        public void SetText(string key, params string[] args)
        {
            GetComponent<Text>().text = string.Format(english[key], args);
        }
    }
}
