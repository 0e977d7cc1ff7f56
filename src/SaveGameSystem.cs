using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

/// <summary>
/// Writes the current SavedData to a JSON file in Application.persistentDataPath and reads it back.
/// Like [System.Serializable], every field of a saved class is written, private ones too, except
/// [NonSerialized] ones: the ScriptableObjects those hold are loaded again by id. Shared objects
/// stay shared, so a room that is both the current room and a visited room is one object again
/// after loading.
/// </summary>
public static class SaveGameSystem
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        WriteIndented = true,
        ReferenceHandler = ReferenceHandler.Preserve,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UseSerializedFields } }
    };

    /// <summary>
    /// Saves ManagerSave.s, whatever the scene, so callers only name the file.
    /// </summary>
    public static void SaveGame(string fileName)
    {
        SavedData savedData = UnityEngine.Object.FindObjectOfType<ManagerSave>().s;
        File.WriteAllText(GetSavePath(fileName), JsonSerializer.Serialize(savedData, options));
        Debug.Log(string.Format("[<color=green>SAVE</color>] Game saved to {0}", GetSavePath(fileName)));
    }

    /// <summary>
    /// Returns null when there is no save file yet.
    /// </summary>
    public static SavedData LoadGame(string fileName)
    {
        string path = GetSavePath(fileName);
        if (!File.Exists(path))
        {
            return null;
        }
        Debug.Log(string.Format("[<color=green>SAVE</color>] Game loaded from {0}", path));
        return JsonSerializer.Deserialize<SavedData>(File.ReadAllText(path), options);
    }

    public static void DeleteSaveGame(string fileName)
    {
        File.Delete(GetSavePath(fileName));
    }

    public static string GetSavePath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName + ".json");
    }

    /// <summary>
    /// Replaces the properties of each saved class with its fields, base classes included, and
    /// makes objects without running a constructor, as the fields read back set all their state.
    /// </summary>
    static void UseSerializedFields(JsonTypeInfo typeInfo)
    {
        if (typeInfo.Kind != JsonTypeInfoKind.Object)
        {
            return;
        }
        typeInfo.Properties.Clear();
        for (Type type = typeInfo.Type; type != null && type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }
                JsonPropertyInfo property = typeInfo.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                typeInfo.Properties.Add(property);
            }
        }
        Type createdType = typeInfo.Type;
        typeInfo.CreateObject = () => RuntimeHelpers.GetUninitializedObject(createdType);
    }
}
