/*
 * Holds an enum of eye names and a string constant naming a method; no behavior is defined here.
 */
using UnityEngine;

public class CharacterEye : MonoBehaviour
{
    public enum Name
    {
        MappyEye,
        MewkiesEye,
        NyamcoEye
    }
    protected const string callEnterMethod = "RedirectedEyeAndFloorCollisionEnter";
}
