/*
 * Turns a named config's serialized bytes into a static lookup table that other code reads
 * directly. SetConfigValue deserializes with BinaryFormatter and sends every type the stream names
 * through ConfigBinder, which accepts only primitives, strings, ConfigData types and
 * System.Collections.Generic types. The name decides which static field receives the result.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using ConfigData;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class ConfigManage
{
    /// <summary>
    /// Stays null until SetConfigValue runs with "DataAttrConfig"; each such call replaces the
    /// whole dictionary instead of merging into it.
    /// </summary>
    public static Dictionary<string, DataAttrConfig> _dataattrconfig;

    public static void SetConfigValue(string name, byte[] data)
    {
        using (MemoryStream m = new MemoryStream(data))
        {
            BinaryFormatter b = new BinaryFormatter();
            // The binder must be set before Deserialize so that every type in the stream is
            // checked by ConfigBinder.
            b.Binder = new ConfigBinder();
            switch (name)
            {
                case "DataAttrConfig":
                    {
                        _dataattrconfig = (Dictionary<string, DataAttrConfig>)b.Deserialize(m);
                        break;
                    }
                default:
                    {
                        throw new System.Exception("WithoutThisConfig" + name);
                    }
            }

        }

    }

    private sealed class ConfigBinder : SerializationBinder
    {
        /// <summary>
        /// A type that can't be resolved from its name plus assembly, or that fails IsAllowed,
        /// throws and aborts the whole Deserialize call.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed in config data: " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                    {
                        return false;
                    }
                }
                // Arguments are checked first, then the open definition: Dictionary<string,
                // DataAttrConfig> passes because string, DataAttrConfig and Dictionary<,> each
                // pass.
                type = type.GetGenericTypeDefinition();
            }
            return type.IsPrimitive || type == typeof(string) || type.Namespace == "ConfigData" || type.Namespace == "System.Collections.Generic";
        }
    }
}
