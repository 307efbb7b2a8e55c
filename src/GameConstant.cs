/*
 * Static flag, kept across scene loads, that CarSelection uses to initialize the store once.
 */
using UnityEngine;

public class GameConstant : MonoBehaviour
{
    public static bool soomlaInit = false;
}
