/*
 * App-wide static values kept across scene loads; the environment number starts at 1.
 */
using UnityEngine;


public static class GameConstants
{
    public static bool soomlaInit = false;
    public static int enviormentNo = 1;
    public static bool animalPicked=false;
    



}
