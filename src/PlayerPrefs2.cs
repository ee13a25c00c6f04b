using UnityEngine;

public class PlayerPrefs2{
   
    // PlayerPrefs does not offer a way to store bools, so they are stored as ints
    public static void SetBool(string key, bool state)
    {
        PlayerPrefs.SetInt(key, state ? 1 : 0);
    }

    public static bool GetBool(string key)
    {
        // A missing key reads as 0, so unset keys give false; any value other than 1 also gives
        // false.
        int result = PlayerPrefs.GetInt(key);
        if(result == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
