/*
 * Asset, creatable from the Create menu, holding a list of path strings.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class StageFilePaths : ScriptableObject
{
    public List<string> paths;
}
