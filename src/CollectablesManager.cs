/*
 * Loads every collectable from DatabaseGetter at construction and answers lookups by scanning that
 * list in order. Lookups by name or ID return the first match or null. Queries by world or level
 * return a new list in stored order, which is empty when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectablesManager
{

    /// <summary>
    /// The constructor replaces this initial empty list with the database result.
    /// </summary>
    public List<CollectableInfo> collectables = new List<CollectableInfo>();

    public CollectablesManager()
    {
        collectables = DatabaseGetter.getCollectables();
    }

    /// <summary>
    /// The string comparison is exact and case-sensitive, and a duplicate name resolves to the
    /// earlier entry.
    /// </summary>
    public CollectableInfo getCollectableByName(string collectableName)
    {
        for(int index = 0; index < collectables.Count; index++)
        {
            if (collectables[index].collectableName == collectableName)
            {
                return collectables[index];
            }
        }

        return null;
    }

    public CollectableInfo getCollectableByID(int collectableID)
    {
        for (int index = 0; index < collectables.Count; index++)
        {
            if (collectables[index].collectableID == collectableID)
            {
                return collectables[index];
            }
        }

        return null;
    }

    /// <summary>
    /// The returned list is new, but it holds the same CollectableInfo objects, so edits to those
    /// objects also show in collectables.
    /// </summary>
    public List<CollectableInfo> getCollectablesByWorldID(int worldID)
    {
        List<CollectableInfo> col = new List<CollectableInfo>();

        for (int index = 0; index < collectables.Count; index++)
        {
            if (collectables[index].worldID == worldID)
            {
                col.Add(collectables[index]);
            }
        }

        return col;
    }

    /// <summary>
    /// Works the same way as the world query, filtering on levelID instead.
    /// </summary>
    public List<CollectableInfo> getCollectablesByLevelID(int levelID)
    {
        List<CollectableInfo> col = new List<CollectableInfo>();

        for (int index = 0; index < collectables.Count; index++)
        {
            if (collectables[index].levelID == levelID)
            {
                col.Add(collectables[index]);
            }
        }

        return col;
    }
}
