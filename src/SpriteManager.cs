/*
 * Caches profile textures in memory by user id so they can be fetched again; a lookup for an
 * unknown id returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : Singleton<SpriteManager>
{
    protected SpriteManager() { }
    Dictionary<ulong, Texture> _spriteProfileDic = new Dictionary<ulong, Texture>();

    public Texture GetUserProfile(ulong userId)
    {
        Texture retTexture = null;
        if (_spriteProfileDic.TryGetValue(userId, out retTexture))
        {
            return retTexture;
        }

        return null;
    }

    public void SetUserProfile(ulong userId, Texture newProfile)
    {
        // The first texture stored for an id is kept, and later calls for the same id are ignored
        // rather than replacing it.
        if (!_spriteProfileDic.ContainsKey(userId))
        {
            _spriteProfileDic.Add(userId, newProfile);
        }
    }
}
