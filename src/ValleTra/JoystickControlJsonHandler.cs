using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Reads the controller key maps from the JSON resource, once, and hands them out by
    /// controller name.
    /// </summary>
    public static class JoystickControlJsonHandler
    {
        private const string ConfigResource = "JoystickControl";

        /// <summary>
        /// JsonUtility reads only [Serializable] types and matches field names to the JSON keys
        /// "controllers", "name" and "keys".
        /// </summary>
        [Serializable]
        private class Controller
        {
            public string name;
            public JoystickControlKeyInfo keys;
        }

        [Serializable]
        private class Config
        {
            public Controller[] controllers;
        }

        private static Config mConfig;

        private static Config LoadConfig()
        {
            // Loaded on first use. A missing or unparsable resource is cached as an empty config,
            // so the error is logged once, the names list is empty and every lookup returns null.
            if (mConfig == null)
            {
                TextAsset text = Resources.Load<TextAsset>(ConfigResource);
                mConfig = text != null ? JsonUtility.FromJson<Config>(text.text) : null;
                if (mConfig == null || mConfig.controllers == null)
                {
                    DordatorLog.LogError("JoystickControlJsonHandler: no key maps in " + ConfigResource);
                    mConfig = new Config { controllers = new Controller[0] };
                }
            }
            return mConfig;
        }

        public static List<string> GetJoystickNames()
        {
            List<string> names = new List<string>();
            foreach (Controller controller in LoadConfig().controllers)
            {
                names.Add(controller.name);
            }
            return names;
        }

        /// <summary>
        /// Null for a name with no key map.
        /// </summary>
        public static JoystickControlKeyInfo GetJoystickContollerKeyInfoByName(string name)
        {
            foreach (Controller controller in LoadConfig().controllers)
            {
                // Ordinal string compare. With duplicate names, the first entry wins.
                if (controller.name == name)
                {
                    return controller.keys;
                }
            }
            return null;
        }
    }
}
