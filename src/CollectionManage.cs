/*
 * Asset holding per-stage collection entries: the serialized list is the stored data, and after
 * each deserialization it is indexed into spriteSettingsDic by stageName.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

[CreateAssetMenu]
public class CollectionManage : ScriptableObject, ISerializationCallbackReceiver
{
    public List<SpriteSetting> spriteSettings = new List<SpriteSetting>();

    public Dictionary<string, SpriteSetting> spriteSettingsDic;

    public void OnAfterDeserialize()
    {
        spriteSettingsDic = new Dictionary<string, SpriteSetting>();
        if (spriteSettings == null) return;
        // Where runs lazily per element, after earlier elements were added in Select, so null
        // entries and null names are skipped and for a repeated stageName the first entry wins;
        // ToList only forces the run.
        spriteSettings
            .Where(spriteSetting => spriteSetting != null && spriteSetting.stageName != null && !spriteSettingsDic.ContainsKey(spriteSetting.stageName))
            .Select(spriteSetting => {
                spriteSettingsDic.Add(spriteSetting.stageName, spriteSetting);
                return spriteSetting;
            })
            .ToList();
    }

    public void OnBeforeSerialize()
    {
    }
}

[System.Serializable]
public class SpriteSetting
{
    public int stageId;
    public string stageName;
    public bool clearFlag;
    public int star;
    public Sprite sprite;
}
