/*
 * Serializable list of the map entities offered by one door option.
 */
using System.Collections.Generic;

[System.Serializable]
public class SerializableDoorOption
{
    public List<CCMapEntity> mapEntities = new List<CCMapEntity>();
}
